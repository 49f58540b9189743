using Common.IM.TIMEnum;

namespace Common.IM
{
    /// <summary>
    /// 错误特性
    /// </summary>
    public class ErrorInfo
    {
        /// <summary>
        /// REST 接口调用结果，可能为OK、FAIL和TIMEOUT。
        /// OK 表示 REST 接口调用成功，FAIL（需检查 ErrorInfo.Code 和 ErrorInfo.Desc 获取详细错误信息）表示接口调用失败，TIMEOUT 表示 REST 调用超时（此时调用结果未知，如果业务要求必须返回成功，则可重试）。
        /// </summary>
        public TIMResult Result { get; set; }

        /// <summary>
        /// 错误码
        /// </summary>
        public TIMErrCode? Code { get; set; }

        /// <summary>
        /// 描述/注释
        /// </summary>
        public string Desc { get; set; }
    }
}
