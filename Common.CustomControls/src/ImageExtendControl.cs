using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

// XamlWriter 以 "ccc" 作前缀写出本程序集的控件，IMControl 按 "<ccc:ImageExtendControl " 统计图片数
[assembly: XmlnsDefinition("http://schemas.common.customcontrols", "Common.CustomControls")]
[assembly: XmlnsPrefix("http://schemas.common.customcontrols", "ccc")]

namespace Common.CustomControls
{
    /// <summary>
    /// 图片元素：显示 GifSource（磁盘路径或 pack 地址）指向的静态图片或 GIF 动画，
    /// 载入后自动播放，StartAnimate/StopAnimate 控制播放，读取失败时触发 OnFileLoadError。
    /// </summary>
    public class ImageExtendControl : Image, IDisposable
    {
        public static readonly DependencyProperty GifSourceProperty =
            DependencyProperty.Register("GifSource", typeof(string), typeof(ImageExtendControl),
                new PropertyMetadata(null, (d, e) => ((ImageExtendControl)d).LoadImage((string)e.NewValue)));

        private ObjectAnimationUsingKeyFrames animation;

        public ImageExtendControl()
        {
            Loaded += (s, e) => StartAnimate();
            Unloaded += (s, e) => StopAnimate();
        }

        /// <summary>
        /// 图片地址
        /// </summary>
        public string GifSource
        {
            get { return (string)GetValue(GifSourceProperty); }
            set { SetValue(GifSourceProperty, value); }
        }

        /// <summary>
        /// 原图地址
        /// </summary>
        public string Location { get; set; }

        public string ImageId { get; set; }

        /// <summary>
        /// 表情编码
        /// </summary>
        public string FaceCode { get; set; }

        /// <summary>
        /// 0=表情，其他=图片
        /// </summary>
        public int ImageExtendType { get; set; }

        /// <summary>
        /// 图片的第一帧
        /// </summary>
        public BitmapSource ImageBitmapData { get; private set; }

        public event EventHandler OnFileLoadError;

        private void LoadImage(string path)
        {
            StopAnimate();
            animation = null;
            ImageBitmapData = null;
            Source = null;
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            try
            {
                var decoder = BitmapDecoder.Create(new Uri(path, UriKind.RelativeOrAbsolute), BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                ImageBitmapData = decoder.Frames[0];
                Source = ImageBitmapData;
                if (decoder.Frames.Count > 1)
                {
                    animation = new ObjectAnimationUsingKeyFrames { RepeatBehavior = RepeatBehavior.Forever };
                    var time = TimeSpan.Zero;
                    foreach (var frame in decoder.Frames)
                    {
                        animation.KeyFrames.Add(new DiscreteObjectKeyFrame(frame, KeyTime.FromTimeSpan(time)));
                        time += TimeSpan.FromMilliseconds(FrameDelay(frame));
                    }
                    animation.Duration = time;
                    if (IsLoaded)
                    {
                        StartAnimate();
                    }
                }
            }
            catch (Exception)
            {
                OnFileLoadError?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// GIF 帧的延时（元数据以 1/100 秒计），缺省 100 毫秒
        /// </summary>
        private static int FrameDelay(BitmapFrame frame)
        {
            try
            {
                var delay = (frame.Metadata as BitmapMetadata)?.GetQuery("/grctlext/Delay");
                return delay is ushort d && d > 1 ? d * 10 : 100;
            }
            catch (Exception)
            {
                return 100;
            }
        }

        /// <summary>
        /// 启动动画
        /// </summary>
        public bool StartAnimate()
        {
            if (animation == null) return false;
            BeginAnimation(SourceProperty, animation);
            return true;
        }

        /// <summary>
        /// 停止动画，回到第一帧
        /// </summary>
        public bool StopAnimate()
        {
            if (animation == null) return false;
            BeginAnimation(SourceProperty, null);
            return true;
        }

        /// <summary>
        /// Source 由 GifSource 载入，序列化时只写 GifSource
        /// </summary>
        protected override bool ShouldSerializeProperty(DependencyProperty dp)
        {
            return dp != SourceProperty && base.ShouldSerializeProperty(dp);
        }

        public void Dispose()
        {
            StopAnimate();
            animation = null;
            ImageBitmapData = null;
            Source = null;
        }
    }
}
