/*
 * Bindable model for a file-transfer message that keeps the received Message and a TransferSpeech
 * text, which raises a change notification each time it is set.
 */
using System;
using Common.IM.Enums;
using Common.IM.TIMEntity.Message;
using System.ComponentModel;

namespace IMControl.Model
{
    public class IMFileInfoModel : FileModelBase, INotifyPropertyChanged
    {
        private String transferSpeech;
        private Message message;

        public IMFileInfoModel(Message msg)
        {
            this.message = msg;
        }

        /// <summary>
        /// 接收的MSG BODY 对象
        /// </summary>
        public Message MsgItem
        {
            get { return message; }
        }

        public String TransferSpeech
        {
            get { return transferSpeech; }
            set { transferSpeech = value; NotifyPropertyChanged("TransferSpeech"); }
        }
    }
}
