using System;
using UpdateDetection.Enum;

namespace UpdateDetection.Model
{
    /// <summary>
    /// 更新检测参数
    /// </summary>
    public class UpdateArgs : EventArgs
    {
        /// <summary>
        /// 状态
        /// </summary>
        public UpdateStatus Status { get; set; }

        /// <summary>
        /// 是否运行中
        /// </summary>
        public bool IsRun { get; set; }

        /// <summary>
        /// 是否退出
        /// </summary>
        public bool IsExit { get; set; }

        /// <summary>
        /// 状态信息
        /// </summary>
        public string StatusMessage { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrorMessage { get; set; }
    }
}
