using System.Threading;

namespace Common.CommonLibrary
{
    /// <summary>
    /// 用命名互斥量保证同一用户在本机只登录一次
    /// </summary>
    public static class IsUserLogin
    {
        /// <summary>
        /// 名称已被占用时返回 true；否则占用它并返回 false
        /// </summary>
        public static bool IsLogin(string name, out Mutex mutex)
        {
            mutex = new Mutex(true, name, out bool createdNew);
            return !createdNew;
        }

        /// <summary>
        /// 释放占用的名称
        /// </summary>
        public static void UnLogin(Mutex mutex)
        {
            mutex?.Dispose();
        }
    }
}
