/*
 * Wraps an array of ConvInfo conversation records under a single Result property.
 */
using Common.IM.TIMEntity.Message;

namespace MicroLecturer.Model.Base
{
    /// <summary>
    /// 声网返回的会话列表包装类
    /// </summary>
    public class ConvList
    {
        public ConvInfo[] Result { get; set; }
    }
}
