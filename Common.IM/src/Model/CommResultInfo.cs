using Common.IM.TIMEnum;

namespace Common.IM.Model
{
    /// <summary>
    /// 回调信息.
    /// </summary>
    public struct CommResultInfo
    {
        /// <summary>
        /// Gets or sets the result.
        /// </summary>
        /// <value>The result.</value>
        public TIMResult Result { get; set; }

        /// <summary>
        /// Gets or sets the err code.
        /// </summary>
        /// <value>The err code.</value>
        public TIMErrCode ErrCode { get; set; }

        /// <summary>
        /// Gets or sets the err desc.
        /// </summary>
        /// <value>The err desc.</value>
        public string ErrDesc { get; set; }

        /// <summary>
        /// Gets or sets the json parameter.
        /// </summary>
        /// <value>The json parameter.</value>
        public string JsonParam { get; set; }



        /// <summary>
        /// 结果 成功.
        /// </summary>
        /// <param name="resultInfo">The result information.</param>
        public static implicit operator bool(CommResultInfo resultInfo)
        {
            // Success needs both conditions, a Success result and the ERR_SUCC code; either one
            // alone converts to false.
            return resultInfo.Result == TIMResult.Success && resultInfo.ErrCode == TIMErrCode.ERR_SUCC;
        }
    }
}
