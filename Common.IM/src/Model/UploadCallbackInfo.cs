using System;
using Common.IM.Model;

namespace Common.IM.Model
{
    /// <summary>
    /// 上传任务回调参数.
    /// </summary>
    internal class UploadCallbackInfo
    {

        /// <summary>
        /// 上传进度回调.
        /// </summary>
        /// <value>The upload process.</value>
        public Action<ElemUploadProgressInfo> UploadProcess { get; set; }
    }
}
