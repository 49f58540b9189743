using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace DestopCapture
{
    /// <summary>
    /// 桌面截图：截下整个桌面，铺满屏幕让用户拖选一块区域，松开鼠标后把选中的图片交给回调；
    /// Esc 或右键取消。
    /// </summary>
    public static class DestopCaptureHelper
    {
        public static void ShowDestopCapture(Action<BitmapSource> callback)
        {
            new CaptureWindow(CaptureScreen(), callback).Show();
        }

        /// <summary>
        /// 整个虚拟桌面（按像素）的截图
        /// </summary>
        private static BitmapSource CaptureScreen()
        {
            var bounds = System.Windows.Forms.SystemInformation.VirtualScreen;
            using (var bitmap = new System.Drawing.Bitmap(bounds.Width, bounds.Height))
            using (var stream = new MemoryStream())
            {
                using (var g = System.Drawing.Graphics.FromImage(bitmap))
                {
                    g.CopyFromScreen(bounds.Left, bounds.Top, 0, 0, bounds.Size);
                }
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                stream.Position = 0;
                return BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            }
        }

        private class CaptureWindow : Window
        {
            private readonly BitmapSource screen;
            private readonly Action<BitmapSource> callback;
            private readonly Rectangle selection = new Rectangle { Stroke = Brushes.DodgerBlue, StrokeThickness = 2, Fill = new SolidColorBrush(Color.FromArgb(0x20, 0x1E, 0x90, 0xFF)) };
            private Point? start;

            public CaptureWindow(BitmapSource screen, Action<BitmapSource> callback)
            {
                this.screen = screen;
                this.callback = callback;
                WindowStyle = WindowStyle.None;
                ResizeMode = ResizeMode.NoResize;
                ShowInTaskbar = false;
                Topmost = true;
                Cursor = Cursors.Cross;
                Left = SystemParameters.VirtualScreenLeft;
                Top = SystemParameters.VirtualScreenTop;
                Width = SystemParameters.VirtualScreenWidth;
                Height = SystemParameters.VirtualScreenHeight;
                Background = new ImageBrush(screen);
                var canvas = new Canvas { Background = Brushes.Transparent };
                canvas.Children.Add(selection);
                Content = canvas;
                KeyDown += (s, e) => { if (e.Key == Key.Escape) Close(); };
                MouseRightButtonUp += (s, e) => Close();
                MouseLeftButtonDown += (s, e) => { start = e.GetPosition(this); CaptureMouse(); };
                MouseMove += (s, e) => { if (start != null) ShowSelection(new Rect(start.Value, e.GetPosition(this))); };
                MouseLeftButtonUp += OnSelected;
            }

            private void ShowSelection(Rect rect)
            {
                Canvas.SetLeft(selection, rect.X);
                Canvas.SetTop(selection, rect.Y);
                selection.Width = rect.Width;
                selection.Height = rect.Height;
            }

            private void OnSelected(object sender, MouseButtonEventArgs e)
            {
                if (start == null) return;
                ReleaseMouseCapture();
                var rect = new Rect(start.Value, e.GetPosition(this));
                start = null;
                // 窗口按设备无关单位铺满桌面，换算成截图的像素
                double sx = screen.PixelWidth / ActualWidth, sy = screen.PixelHeight / ActualHeight;
                var pixels = new Int32Rect((int)(rect.X * sx), (int)(rect.Y * sy),
                    Math.Min((int)(rect.Width * sx), screen.PixelWidth - (int)(rect.X * sx)),
                    Math.Min((int)(rect.Height * sy), screen.PixelHeight - (int)(rect.Y * sy)));
                if (pixels.Width < 2 || pixels.Height < 2)
                {
                    ShowSelection(new Rect());
                    return;
                }
                Close();
                var cropped = new CroppedBitmap(screen, pixels);
                cropped.Freeze();
                callback?.Invoke(cropped);
            }
        }
    }
}
