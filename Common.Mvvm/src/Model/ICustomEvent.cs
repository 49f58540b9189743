using System;

namespace Common.Mvvm.Model
{
    /// <summary>
    /// 自定义事件通知接口
    /// </summary>
    public interface ICustomEvent<T> where T : CustomEventInfo
    {
        /// <summary>
        /// 自定义事件
        /// </summary>
        Action<T> CustomEvent { get; set; }
    }
}
