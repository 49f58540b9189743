/*
 * One selectable screen-capture source in a list. Only IsSelected notifies bindings, through
 * ViewModelBase.Set, which raises PropertyChanged only when the value changes.
 */
using GalaSoft.MvvmLight;
using ManageLiteAV;

namespace MicroLecturerLive.Models.Live
{
    public class ScreenCaptureInfo: ViewModelBase
    {
        private bool isSelected = false;

        public int index { get; set; }
        public string Name { get; set; }
        public TRTCScreenCaptureSourceInfo SourseInfo { get; set; }
        public System.Windows.Media.Imaging.BitmapImage BitmapImage { get; set; }
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                Set<bool>(ref this.isSelected, value);
            }
        }
    }
}
