using System;
using UpdateDetection.Model;

namespace UpdateDetection
{
    /// <summary>
    /// 升级状态处理委托
    /// </summary>
    public delegate void UpdateDetectionCompletedHandel(object sender, UpdateArgs arg);

    /// <summary>
    /// 升级提示处理委托
    /// </summary>
    public delegate void UpdateDetectionHintHandel(Type type, string msg);
}
