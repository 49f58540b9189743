/*
 * Plain data holder for one emoticon, looked up by Id or by tip when a message is shown: image
 * source and file path, tip, Id, shortcut, frame and Type, a Visibility flag starting true, and
 * three layout flags starting false.
 */
using System.Windows.Media;

namespace IMControl.MsgElems.Emoticon
{
    public class ImageClass
    {
        private bool _Visibility = true;

        public ImageSource FaceSouce { get; set; }
        public string FacePath { get; set; }
        public string tip { get; set; }
        public string Id { get; set; }
        public string shortcut { get; set; }
        public string frame { get; set; }
        public int Type { get; set; }
        
        public bool Visibility
        {
            get { return _Visibility; }
            set { _Visibility = value; }
        }
        private bool _Left, _Top, _First;

        public bool Left { get=>_Left; set=>_Left=value; }
        public bool Top { get=>_Top; set=>_Top=value; }
        public bool First { get=>_First;set=>_First=value; }
    }
}
