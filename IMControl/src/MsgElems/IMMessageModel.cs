using System;
using System.Linq;
using Common.IM.TIMEntity.Message;
using Common.IM.TIMEntity.Message.Elem;
using IMControl.Model;

namespace IMControl.MsgElems
{
    /// <summary>
    /// 显示类型：小于 1 的带发送者头部显示，其余居中灰字显示
    /// </summary>
    public enum IMMessageType
    {
        MSG_TYPE_NORMAL = 0,
        /// <summary>
        /// 通知
        /// </summary>
        MSG_TYPE_NOTICE = 1
    }

    /// <summary>
    /// 视图中的一条消息
    /// </summary>
    public class IMMessageModel
    {
        private Message message;

        /// <summary>
        /// 消息；第一次设置图片或文件消息时建立 FileInfoModel，之后换成发送结果也沿用同一个
        /// </summary>
        public Message IMMessage
        {
            get { return message; }
            set
            {
                message = value;
                if (FileInfoModel != null || value?.Elems == null) return;
                var elem = value.Elems.FirstOrDefault();
                if (elem is ImageElem)
                {
                    FileInfoModel = new IMImageInfoModel(value);
                }
                else if (elem is FileElem file)
                {
                    FileInfoModel = new IMFileInfoModel(value) { FileName = file.FileName, FileId = file.FileId, TotalSize = file.FileSize };
                }
            }
        }

        /// <summary>
        /// 是否发送/接收成功
        /// </summary>
        public bool IsSuccess { get; set; }

        /// <summary>
        /// 显示类型，见 IMMessageType
        /// </summary>
        public int MsgType { get; set; }

        public string FileTaskId { get; set; }

        /// <summary>
        /// 图片或文件的传输信息
        /// </summary>
        public FileModelBase FileInfoModel { get; set; }

        /// <summary>
        /// 双击打开图片
        /// </summary>
        public Action<IMMessageModel> OpenImagesAction { get; set; }

        /// <summary>
        /// 下载文件到指定路径
        /// </summary>
        public Action<IMMessageModel, string> DownloadAction { get; set; }
    }
}
