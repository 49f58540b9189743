/*
 * Transfer stages, each with a lowercase Description string. Init and InitComplete are 4 and 5,
 * numbered after Fail at 3 rather than before Start at 0.
 */
using System;
using System.ComponentModel;

namespace MicroLecturerLive.Models.LikeLiveUpload
{
    /// <summary>
    /// 传输状态
    /// </summary>
    public enum TransferStatus
    {
        [Description("start")]
        Start = 0,
        [Description("complete")]
        Complete = 1,
        [Description("progress")]
        Progress = 2,
        [Description("fail")]
        Fail = 3,
        [Description("init")]
        Init = 4,
        [Description("init-complete")]
        InitComplete = 5
    }
}
