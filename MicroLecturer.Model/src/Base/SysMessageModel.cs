/*
 * Holds the display data for one system-message item. The constructor keeps the raw IMSysMessage,
 * turns the "<br/>" tags in its content into newlines and copies its send time; callers set the
 * remaining properties. Setters go through Set so bound views get change notifications, while
 * HeaderIcon and ClickCommand are plain properties that do not notify.
 */
using Common.IM.TIMEntity.SysMsg;
using GalaSoft.MvvmLight;
using MicroLecturer.Model.Enums;
using System;
using System.Windows.Media;

namespace MicroLecturer.Model.Base
{
    /// <summary>
    /// 消息助手的item的数据部分，用于传递到前端进行显示
    /// </summary>
    public class SysMessageModel: ViewModelBase
    {
        private IMSysMessage jsonData;
        private bool hasAction = false;
        private string actionTxt = string.Empty;
        private string content = string.Empty;
        private string _sysTypeStr;
        private ConvHeaderType msgType;
        private string timestr;

        public ImageSource HeaderIcon { get; set; }
        public IMSysMessage JsonData
        {
            get => jsonData; set { Set(ref jsonData, value); }
        }
        public ConvHeaderType HeaderType { get => msgType; set => Set(ref msgType, value); }
        /// <summary>
        /// 是否为待办
        /// </summary>
        public bool HasAction { get => hasAction; set => Set(ref hasAction, value); }

        public string SysMsgTypeStr { get => _sysTypeStr; set => Set(ref _sysTypeStr, value); }
        public string ActionTxt { get => actionTxt; set => Set(ref actionTxt, value); }
        public string Content { get => content; set => Set(ref content, value); }
        public System.Windows.Input.ICommand ClickCommand { get; set; }
        public string SendTime { get => timestr; set => Set(ref timestr, value); }

        
        public SysMessageModel(IMSysMessage sysmsg)
        {
            // A null message is still stored; Content and ActionTxt then stay empty and SendTime
            // stays null.
            this.JsonData = sysmsg;
            if (sysmsg != null)
            {
                Content = SysMsgContentPrepare(sysmsg.Content);
                SendTime = sysmsg.SendTime;
            }
        }
        /// <summary>
        /// 换行符替换
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        private string SysMsgContentPrepare(string msg)
        {
            // Only the exact lowercase "<br/>" form is replaced, so "a<br/>b" becomes a and b on
            // separate lines; a null input returns null, which makes Content null.
            return msg?.Replace("<br/>", "\n");
        }

    }
}
