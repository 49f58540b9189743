/*
 * Represents one bindable entry in the conversation list, wrapping a ConvInfo record and its last
 * Message. Setting LastMessage copies the message's client timestamp into ClientTime and a
 * formatted Time string. ClientTime drives CompareTo, which sorts the list newest first. Setting
 * UnReadedMessageCount updates HasNewMessage, a capped display string and the wrapped record's
 * UnreadNum together, and setting Type derives IsAdminClass. Most display properties notify
 * through Set, but ID, SenderName, MsgTo, PlatformSysId, HeaderIconStr and ClientTime do not.
 */
using Common.IM.TIMEntity.Message;
using Common.IM.TIMEnum;
using GalaSoft.MvvmLight;
using MicroLecturer.Model;
using MicroLecturer.Model.Enums;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Media;

namespace MicroLecturer.ViewModel.BaseData
{
    /// <summary>
    /// 消息列表vo
    /// </summary>
    public class ConversationItemVo : ViewModelBase, IHeaderInfo, IComparable
    {
        //会话本地类型
        private ConvHeaderType convHeaderType;
        /// <summary>
        /// Counts above this show as "99+" in UnReadedMsgCountStr.
        /// </summary>
        private static readonly int MaxReadNum = 99;
        private ConvInfo jsonItem;
        private Message lastmsg;
        private string sid;
        #region Notify
        private bool _isSelected;
        private string _message;
        private bool _isRevoke;
        protected int _newmessageCount;
        private bool hasNewMessage;
        private string name;

        /// <summary>
        /// 配置会话头像字符 
        /// 头像字符第一位为字，其他为颜色16进制
        /// </summary>
        public string HeaderIconStr { get; set; }
        /// <summary>
        /// 客户端自己的缓存时间
        /// </summary>
        public long ClientTime { get; set; }
        protected string _time;
        #endregion

        private ImageSource imageSource;
        private TIMConvType typeConv;
        private bool isadminclass;
        private bool _isOnline;
        /// <summary>
        /// 会话信息实体
        /// </summary>
        public ConvInfo JsonItem { get => jsonItem; }
        /// <summary>
        /// 最后一条消息
        /// </summary>
        public Message LastMessage { get => lastmsg; set {
                // A null message is still stored, but it leaves ClientTime and Time at their
                // previous values, so the item's sort position does not change.
                if (value != null)
                {
                    ClientTime = value.ClientTime;
                    // Time is assigned before lastmsg, so anything reacting to the Time
                    // notification still sees the previous LastMessage.
                    Time = Common.CommonLibrary.Utils.DateTimeUtil.TimeStampToString(value.ClientTime);
                }
                lastmsg = value; } }
        /// <summary>
        /// 会话id
        /// </summary>
        public string ID { get => sid; set => sid = value; }
        /// <summary>
        /// 单聊时对\消息发送的目标（对方）
        /// id,isPlatformId,Name
        /// 先根据id匹配第三方，
        /// 第三方Name为空时
        /// 查找是否为平台的消息，
        /// 是否有匹配的，用于显示消息对应的时候你name
        /// </summary>
        public string PlatformSysId { get; set; }
        /// <summary>
        /// 单聊时对\消息发送的目标（对方）
        /// </summary>
        public virtual string MsgTo { get; set; }
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected { get => _isSelected; set => Set(() => IsSelected, ref _isSelected, value); }
        /// <summary>
        /// 未读消息数量
        /// </summary>
        public int UnReadedMessageCount
        {
            get { return _newmessageCount; }
            set
            {
                // For example, 150 sets HasNewMessage true, the display string to "99+", and both
                // the stored count and UnreadNum to 150. A value of 0 gives false and "0". A
                // negative value gives false and its own digits, such as "-1".
                HasNewMessage = value > 0;
                if (value > MaxReadNum)
                {
                    UnReadedMsgCountStr = "99+";
                }
                else
                {
                    UnReadedMsgCountStr = value.ToString();
                }
                _newmessageCount = value;
                // Keeps the wrapped record's UnreadNum in step with the list. This is skipped when
                // the item was built without a ConvInfo or with one whose Id was empty.
                if (jsonItem != null)
                    jsonItem.UnreadNum = value;

            }
        }

        /// <summary>
        /// 该值大于99时，变为99+
        /// </summary>
        public string UnReadedMsgCountStr
        {
            get { return strUnreaded; }
            set
            {
                Set(ref strUnreaded, value);
            }
        }
        /// <summary>
        /// Starts empty, so the display string is blank until a count is assigned, even though the
        /// count itself reads 0.
        /// </summary>
        private string strUnreaded = string.Empty;

        /// <summary>
        /// 是否有未读消息
        /// </summary>
        public bool HasNewMessage { get => hasNewMessage; set => Set(ref hasNewMessage, value); }

        /// <summary>
        /// 会话标题
        /// </summary>
        public string Name { get => name; set => Set(ref name, value); }

        /// <summary>
        /// 最后一条消息的内容
        /// </summary>
        public string Message
        {
            get { return _message; }
            set
            {
                if (_message != value)
                {
                    Set(ref _message, value);
                }
            }
        }

        /// <summary>
        /// 是否撤回消息
        /// </summary>
        public bool IsRevoke
        {
            get { return _isRevoke; }
            set
            {
                if (_isRevoke!=value)
                {
                    Set(ref _isRevoke, value);
                }
            }
        }
        
        /// <summary>
        /// 消息的时间
        /// </summary>
        public string Time
        {
            get { return _time; }
            set
            {
                if (_time != value)
                {
                    Set(ref _time, value);
                }
            }
        }
        /// <summary>
        /// 消息头部图
        /// </summary>
        public ImageSource HeaderIcon { get => imageSource; set => Set(ref imageSource, value); }
        /// <summary>
        /// 声网的类型  1,用户单聊，2,群聊
        /// </summary>
        public Common.IM.TIMEnum.TIMConvType Type {
            get
            {
                return typeConv;
            }
            set
            {
                typeConv = value;
                // Any group conversation counts as a class group and any other type clears the
                // flag; IsAdminClass raises its own notification, while Type does not.
                IsAdminClass = value == Common.IM.TIMEnum.TIMConvType.Group;
            }
        }
        /// <summary>
        /// 是否为班级群（班务）
        /// </summary>
        public bool IsAdminClass { get => isadminclass; set => Set(ref isadminclass, value); }
        /// <summary>
        /// 是否在线
        /// </summary>
        public bool IsOnline { get => _isOnline; set => Set(ref _isOnline, value); }
        /// <summary>
        /// 会话类型
        /// </summary>
        public ConvHeaderType HeaderType { get => convHeaderType; set => Set(ref convHeaderType, value); }

        /// <summary>
        /// Leaves JsonItem null, so the unread count is then kept only on this object.
        /// </summary>
        public ConversationItemVo()
        {
           
        }
        /// <summary>
        /// 创建时使用此构造函数
        /// </summary>
        /// <param name="message"></param>
        public ConversationItemVo(ConvInfo message)
        {
            // A record with a null or empty Id is ignored, which leaves JsonItem and ID null; a
            // null argument throws NullReferenceException here.
            if (string.IsNullOrEmpty(message.Id))
                return;
            jsonItem = message;
            ID = message.Id;
         
        }
        /// <summary>
        /// 消息发送者的名称
        /// </summary>
        public string SenderName { get => sendername; set => sendername = value; }
        private string sendername;

        /// <summary>
        /// Sorts newest first: a larger ClientTime comes earlier, so 200 before 100; equal times compare equal.
        /// </summary>
        public int CompareTo(object bobj)
        {
            // An argument that is not a ConversationItemVo, including null, returns 1, so this
            // item sorts after it.
            ConversationItemVo obj = bobj as ConversationItemVo;
            if (obj != null)
            {
                //自己的同步时间大于比较对象的同步时间 排在前面，小于排在后面，相等不分先后
                if (this.ClientTime == obj.ClientTime)
                    return 0;
                if (this.ClientTime < obj.ClientTime)
                    return 1;
                else
                    return -1;
            }
            return 1;
        }
        public override string ToString()
        {
            // LastMessage is printed through its own ToString, and a null message prints as empty
            // text.
            return $"[ConversationItemVo]ID={ID},name={Name},unread={UnReadedMessageCount},lastmsg={LastMessage}";
        }
    }
}
