/*
 * Wraps an array of Message records under a single Result property.
 */
using Common.IM.TIMEntity.Message;

namespace MicroLecturer.Model.Base
{
   public class MessageList
    {
        public Common.IM.TIMEntity.Message.Message[] Result { get; set; }
    }
}
