using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Common.CustomControls.WPFGif
{
    /// <summary>
    /// WPF 图片与 System.Drawing 图片之间的转换与缩略图
    /// </summary>
    public static class ImageConvert
    {
        /// <summary>
        /// 读取地址（磁盘路径或 pack 地址）指向的图片，转成 Bitmap；失败返回 null
        /// </summary>
        public static Bitmap BitmapSourceToBitmap(string uri)
        {
            try
            {
                var source = BitmapFrame.Create(new Uri(uri, UriKind.RelativeOrAbsolute), BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(source);
                var stream = new MemoryStream();
                encoder.Save(stream);
                return new Bitmap(stream);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static BitmapSource BitmapToBitmapSource(Bitmap bitmap)
        {
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                stream.Position = 0;
                return BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            }
        }

        /// <summary>
        /// 把图片按 JPEG 保存到文件
        /// </summary>
        public static void SaveImageToFile(ImageSource source, string filePath)
        {
            var encoder = new JpegBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create((BitmapSource)source));
            using (var stream = File.Create(filePath))
            {
                encoder.Save(stream);
            }
        }

        /// <summary>
        /// 按比例缩放到 width×height 之内的缩略图
        /// </summary>
        public static Image GetThumbnail(string fileName, bool enlarge, int width, int height)
        {
            using (var img = Image.FromFile(fileName))
            {
                var orig = img.Size;
                var max = new Size(width, height);
                var rect = ImageConverter.CalculateNewImageSize(ref orig, ref max, enlarge);
                return new Bitmap(img, rect.Width, rect.Height);
            }
        }

        /// <summary>
        /// 图片文件的格式，无法识别时为 null
        /// </summary>
        public static ImageFormat GetImageFormat(string fileName)
        {
            try
            {
                using (var img = Image.FromFile(fileName))
                {
                    return img.RawFormat;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
