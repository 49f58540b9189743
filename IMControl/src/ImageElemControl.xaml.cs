/*
 * Shows one image message as a templated control wrapped around an ImageExtendControl named imgui
 * in its template. Assigning Source stores the IMImageInfoModel and makes it the DataContext; when
 * the new image's TransferStatus is not ReciveFailed, a context menu with a copy item is built on
 * the dispatcher. A load error reported by the inner control marks Source as ReciveFailed.
 * Animation start and stop pass through to the inner control, and Dispose releases that control
 * and clears Source.
 */
using Common.CustomControls;
using Common.IM.Enums;
using IMControl.Model;
using System;
using System.Windows;
using System.Windows.Controls;

namespace IMControl
{
    /// <summary>
    /// 图片元素控件
    /// </summary>
    public class ImageElemControl : Control, IDisposable
    {
        #region 构造

        static ImageElemControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(ImageElemControl), new FrameworkPropertyMetadata(typeof(ImageElemControl)));
        }

        #endregion

        /// <summary>
        /// Set by OnApplyTemplate and cleared by Dispose; StopAnimate and StartAnimate return false
        /// while it is null.
        /// </summary>
        private ImageExtendControl extendControl;

        #region DependencyProperty

        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register(
                "Source", typeof(IMImageInfoModel), typeof(ImageElemControl),
                new FrameworkPropertyMetadata(OnSourceChanged));

        private static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            var ctrl = d as ImageElemControl;
            IMImageInfoModel image = e.NewValue as IMImageInfoModel;
            // A null value, such as the one Dispose sets, or a failed transfer gets no menu.
            if(image!=null && image.TransferStatus != FileTransferStatus.ReciveFailed)
                ctrl.CreateContextMenu();
        }

        #endregion Dependency Properties

        #region Override method

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Prevents the load-error handler from being attached twice if the template is applied
            // again; after Dispose the field is null, so the lookup runs again.
            if (extendControl == null)
            {

                // The template must contain an ImageExtendControl named imgui, since the result is
                // used without a null check.
                extendControl = this.GetTemplateChild("imgui") as ImageExtendControl;
                extendControl.OnFileLoadError += (sender, eargs) =>
                {
                    this.Source.TransferStatus = FileTransferStatus.ReciveFailed;
                };
            }
        }

        #endregion Override

        #region Properties

        public IMImageInfoModel Source
        {
            get { return (IMImageInfoModel)GetValue(SourceProperty); }
            set {
                SetValue(SourceProperty, value);
                // Only assignments through this property set DataContext; values set by a binding
                // or SetValue reach the dependency property without passing here.
                this.DataContext = value;
            }
        }

        public ImageExtendControl ImageControlUI
        {
            get
            {
                return extendControl;
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            if (extendControl != null)
            {
                extendControl.Dispose();
            }
            extendControl = null;
            // Goes through the setter, so DataContext is cleared as well, and OnSourceChanged
            // builds no menu for null.
            Source = null;

        }

        #endregion

        /// <summary>
        /// 停止动画
        /// </summary>
        public bool StopAnimate()
        {
            if (extendControl == null)
            {
                return false;
            }

            return extendControl.StopAnimate();
        }

        /// <summary>
        /// 启动动画
        /// </summary>
        public bool StartAnimate()
        {
            if (extendControl == null)
            {
                return false;
            }
            return extendControl.StartAnimate();
        }

        private void CreateContextMenu()
        {
            // Keeps an existing non-empty menu instead of building another one.
            if (this.ContextMenu != null && this.ContextMenu.Items.Count > 0)
            {
                return;
            }
            // Queued on the control's dispatcher, so the menu is created on the UI thread after
            // the current work completes.
            this.Dispatcher.InvokeAsync(() =>
            {

                System.Windows.Controls.ContextMenu ctxmenu = new ContextMenu();

                MenuItem copyMenu = new MenuItem();
                copyMenu.Header = "复制";
                copyMenu.Click += (sender, args) =>
                {
                    // Nothing is copied before the image bitmap has loaded, and the click is then
                    // left unhandled.
                    if (extendControl.ImageBitmapData != null)
                    {
                        args.Handled = true;
                        System.Windows.Clipboard.SetImage(extendControl.ImageBitmapData);
                    }
                };
                ctxmenu.Items.Add(copyMenu);

                this.ContextMenu = ctxmenu;
            });

        }
    }
}
