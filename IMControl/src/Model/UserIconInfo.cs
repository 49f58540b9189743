/*
 * Holds one user's avatar bitmaps: a normal image, one per size, lists per online state, and icons
 * per state. IsDefault decides whether Clear disposes the bitmaps or only forgets them, so
 * instances built from shared default images must keep it true. Clone is shallow: MemberwiseClone
 * shares the same dictionaries and bitmaps, so clearing a clone also empties the original's
 * collections. UserIconStateInfo holds one sized image for a state, and UserIconTempInfo pairs a
 * user with a remote face URL and a local file name.
 */
using System.Collections.Generic;
using System.Drawing;

namespace IMControl.Model
{
    /// <summary>
    /// 表示用户的头像信息
    /// </summary>
    public class UserIconInfo
    {
        public UserIconInfo()
        {
            // New instances count as default, so Clear disposes nothing until a caller sets
            // IsDefault to false.
            IsDefault = true;
        }
        /// <summary>
        /// 账号信息
        /// </summary>
        public string UserNo { get; set; }

        /// <summary>
        /// 是否是默认头像
        /// </summary>
        public bool IsDefault { get; set; }

        /// <summary>
        /// 正常状态下头像
        /// </summary>
        public Bitmap NormalImage { get; set; }

        public Bitmap NormalImageIcon { get; set; }

        /// <summary>
        /// 不同尺寸的头像
        /// </summary>
        public Dictionary<ImageSize, System.Drawing.Bitmap> DictSizeImage { get; set; }

        /// <summary>
        /// 不同状态下的头像 
        /// </summary>
        public Dictionary<UserState, List<UserIconStateInfo>> DictStateImage { get; set; }

        public Dictionary<UserState, Icon> DictStateIcon { get; set; }

        public UserIconInfo Clone()
        {
            return (UserIconInfo)this.MemberwiseClone();
        }

        /// <summary>
        /// 清除内存中的头像资源
        /// </summary>
        public void Clear()
        {
            // NormalImage is only released, not disposed, and NormalImageIcon is left as it is.
            NormalImage = null;

            if (DictSizeImage != null)
            {
                if (IsDefault == false)
                {
                    foreach (var item in DictSizeImage.Values)
                    {
                        item.Dispose();
                    }
                }
                DictSizeImage.Clear();
            }
            else
            {
                // A null dictionary is replaced by an empty one, so after Clear all three
                // dictionaries are non-null.
                DictSizeImage = new Dictionary<ImageSize, Bitmap>();
            }

            if (DictStateImage != null)
            {
                if (IsDefault == false)
                {
                    foreach (var items in DictStateImage.Values)
                    {
                        foreach (var item in items)
                        {
                            // Only ImageSource is disposed; PhoneImageSouse is not touched.
                            item.ImageSource.Dispose();
                        }
                    }
                }
                DictStateImage.Clear();
            }
            else
            {
                DictStateImage = new Dictionary<UserState, List<UserIconStateInfo>>();
            }

            if (DictStateIcon != null)
            {
                if (IsDefault == false)
                {
                    foreach (var item in DictStateIcon.Values)
                    {
                        item.Dispose();
                    }
                }
                DictStateIcon.Clear();
            }
            else
            {
                DictStateIcon = new Dictionary<UserState, Icon>();
            }
        }

        public enum ImageSize
        {
            /// <summary>
            /// The values run from 0 for Size126 to 3 for Size20.
            /// </summary>
            Size126 = 0,
            Size80,
            Size40,
            Size20
        }

        public enum UserState
        {
            Online = 0,
            Offline,
            None
        }
    }

    public class UserIconStateInfo
    {
        public UserIconInfo.ImageSize ImageSize { get; set; }

        public Bitmap ImageSource { get; set; }

        public Bitmap PhoneImageSouse { get; set; }
    }

    public class UserIconTempInfo
    {
        public string UserNo { get; set; }

        public string RemoteFaceUrl { get; set; }

        public string LocalFileName { get; set; }
    }
}
