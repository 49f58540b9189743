/*
 * Holds the display data for one conversation in the notification pop-up: its ID, avatar, name,
 * sender, message text and unread count. Each setter goes through Set so bound views are notified,
 * except UnReadedMessageCount. That setter only stores the number and notifies through the capped
 * string it derives. IsGroupConv is marked Obsolete, so any use of it is flagged at build time.
 */
using GalaSoft.MvvmLight;
using System;
using System.Windows.Media;

namespace MicroLecturer.Model.Notify
{
    /// <summary>
    /// 通知栏会话item
    /// </summary>
   public class NotifyConvItemVo:ViewModelBase
    {
        private string _convId;
        private ImageSource _convHeadImg;
        private string _convName;
        private string _senderName;
        private string _messageContent;
        /// <summary>
        /// Starts empty, so no count shows until UnReadedMessageCount is set.
        /// </summary>
        private string strCount = string.Empty;

        private int _unReadedMessageCount;
        private bool _isGroupConv;
        /// <summary>
        /// 是否为组会话
        /// </summary>
        [Obsolete]
        public bool IsGroupConv
        {
            get { return _isGroupConv; }
            set { Set(()=>IsGroupConv,ref _isGroupConv,value); }
        }

        /// <summary>
        /// 会话ConvId
        /// </summary>
        public string ConvId
        {
            get { return _convId; }
            set
            {
                Set(ref _convId, value);
            }
        }

        /// <summary>
        /// 会话头像
        /// </summary>
        public ImageSource ConvHeadImg
        {
            get { return _convHeadImg; }
            set
            {
                Set(ref _convHeadImg, value);
            }
        }

        /// <summary>
        /// 会话名
        /// </summary>
        public string ConvName
        {
            get { return _convName; }
            set
            {
                Set(ref _convName, value);
            }
        }

        /// <summary>
        /// 发送者姓名
        /// </summary>
        public string SenderName
        {
            get { return _senderName; }
            set
            {
                Set(ref _senderName, value);
            }
        }

        /// <summary>
        /// 消息内容
        /// </summary>
        public string MessageContent
        {
            get { return _messageContent; }
            set
            {
                Set(ref _messageContent, value);
            }
        }

        /// <summary>
        /// 未读消息数量
        /// </summary>
        public int UnReadedMessageCount
        {
            get { return _unReadedMessageCount; }
            set
            {
                // Only the string below raises a notification, so a view bound directly to this
                // count does not refresh.
                _unReadedMessageCount = value;
                // A count of 100 shows "99+", 99 shows "99", and a negative count shows its
                // digits, such as "-3", the same rule ConversationItemVo applies.
                if (value > 99)
                {
                    UnReadedMessageCountStr = "99+";
                }
                else
                {
                    UnReadedMessageCountStr = value.ToString();
                }
            }
        }
        /// <summary>
        /// 未读消息数量大于99时，将数字变为99+
        /// </summary>
        public string UnReadedMessageCountStr
        {
            get { return strCount; }
            set
            {
                Set(ref strCount, value);
            }
        }
    }
}
