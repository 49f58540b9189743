using System;

namespace Common.IM.Model
{
    /// <summary>
    /// 回调参数类.
    /// </summary>
    internal class CallbackInfo
    {
        /// <summary>
        /// 错误码，成功为zero.
        /// </summary>
        public uint Code { get; set; }

        /// <summary>
        /// 错误信息.
        /// </summary>
        public string Desc { get; set; }

        /// <summary>
        /// json参数.
        /// </summary>
        public string JsonParam { get; set; }

        /// <summary>
        /// 真正的委托.
        /// </summary>
        public Action Callback { get; set; }
    }
}
