/*
 * Finds six named buttons in the control's template once it is applied and exposes them through
 * read-only properties so outside code can attach behavior. Until OnApplyTemplate runs, every
 * button property returns null.
 */
using System.Windows;
using System.Windows.Controls;
using Common.IM;
using Common.CommonLibrary;
using Common.Log;
using Common.Mvvm;
using System.Windows.Controls.Primitives;
namespace IMControl
{
    public class ImToolbarControl : Control
    {
      
        private Button  picbtn;
        private Button  filebtn;
        private Button  facebtn;
        private Button  fontbtn;
        private Button  quickRelaybtn;
        private Button cutimgbtn;
        /// <summary>
        /// Overriding the default style key makes WPF use the style keyed to this type, which must
        /// supply the template holding the named buttons.
        /// </summary>
        static ImToolbarControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ImToolbarControl), new FrameworkPropertyMetadata(typeof(ImToolbarControl)));
           
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Lookups follow base.OnApplyTemplate because GetTemplateChild only finds parts of the
            // applied template.
            InitUIElemnts();
            this.RegisterControl();
        }
        public Button ImageButton
        {
            get
            {
                return picbtn;
            }
        }
        public Button FileButton
        {
            get
            {
                return filebtn;
            }
        }
        public Button QuickRelayButton
        {
            get
            {
                return quickRelaybtn;
            }
        }
        public Button FontButton
        {
            get
            {
                return fontbtn;
            }
        }
        public Button FaceButton
        {
            get
            {
                return facebtn;
            }
        }
        public Button CutImgButton
        {
            get
            {
                return cutimgbtn;
            }
        }
        private void InitUIElemnts()
        {
           
            // Each as cast yields null when a part is missing or isn't a Button, so the matching
            // property returns null instead of throwing.
            picbtn = this.GetTemplateChild("Img_SendPic") as Button;
            facebtn = this.GetTemplateChild("Img_Biaoqing") as Button;
            fontbtn = this.GetTemplateChild("Img_Font") as Button;
            filebtn = this.GetTemplateChild("Img_SendFile") as Button;
            quickRelaybtn = this.GetTemplateChild("Quick_btn") as Button;
            cutimgbtn = this.GetTemplateChild("Img_CutImg") as Button;

        }

        /// <summary>
        /// Runs after InitUIElemnts, so the button fields are already set here; the body is empty.
        /// </summary>
        private void RegisterControl()
        {
            
        }
    }
}
