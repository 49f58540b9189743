/*
 * Holds an image source string, a stop flag, an angle and a file name for data binding, raising
 * PropertyChanged when the source or stop flag is set and reporting whether the source looks like
 * a GIF.
 */
using System; 
using System.Linq; 

namespace MicroLecturerLive.Models.Gif { 
    public class Picture : System.ComponentModel.INotifyPropertyChanged { 
        private string _imageUri; 
        public string ImageUri { 
            get => _imageUri; 
            set { 
                _imageUri = value; 
                // No name is passed and the parameter has no caller-name attribute, so the event
                // carries a null property name, which binding treats as every property changed,
                // IsGifImage included.
                OnPropertyChanged(); 
            }
        } 
        public bool IsGifImage { 
            get {
                // Matches ".gif" anywhere in the lowercased string, so "A.GIF" and "a.gif?x=1"
                // both count.
                if (!string.IsNullOrEmpty(this.ImageUri) && this.ImageUri.ToLower().Contains(".gif")) {
                    return true; 
                }
                return false; 
            }
        } 
        private bool _isStop; 
        public bool IsStop { 
            get => _isStop; 
            set {
                _isStop = value; 
                OnPropertyChanged("IsStop"); 
            }
        } 
        /// <summary>
        /// Angle and FileName raise no notification when set.
        /// </summary>
        public double Angle { get; set; } 
        private string _fileName; 
        public string FileName { 
            get => _fileName; 
            set => _fileName = value; 
        } 
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged; 
        protected virtual void OnPropertyChanged(string propertyName = null) {
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName)); 
        }
    }
}
