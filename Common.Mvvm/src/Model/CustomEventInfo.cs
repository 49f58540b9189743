/*
 * Base payload type for ICustomEvent, carrying a context key.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Common.Mvvm.Model
{
    public class CustomEventInfo
    {
        /// <summary>
        /// 上下文的Key
        /// </summary>
        public string Key { get; set; }
    }
}
