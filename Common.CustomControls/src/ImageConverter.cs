using System.Drawing;

namespace Common.CustomControls
{
    /// <summary>
    /// 图片尺寸计算
    /// </summary>
    public static class ImageConverter
    {
        /// <summary>
        /// 按比例把 origSize 缩放到 maxSize 之内，返回在 maxSize 中居中的区域；
        /// enlarge 为 false 时小图保持原尺寸
        /// </summary>
        public static Rectangle CalculateNewImageSize(ref Size origSize, ref Size maxSize, bool enlarge)
        {
            double scale = System.Math.Min((double)maxSize.Width / origSize.Width, (double)maxSize.Height / origSize.Height);
            if (!enlarge && scale > 1)
            {
                scale = 1;
            }
            int w = System.Math.Max(1, (int)(origSize.Width * scale));
            int h = System.Math.Max(1, (int)(origSize.Height * scale));
            return new Rectangle((maxSize.Width - w) / 2, (maxSize.Height - h) / 2, w, h);
        }
    }
}
