/*
 * Keeps a thread-safe pool of callback objects indexed by generated string keys. Add creates and
 * registers a new instance and returns its key. A later caller finds it with TryGet by that key
 * and must call Remove, or the entry stays in the dictionary.
 */
using System;
using System.Collections.Generic;

namespace Common.IM.Util
{
    /// <summary>
    /// All three methods take the same lock on the dictionary.
    /// </summary>
    class Callback<T>
    {
        /// <summary>
        /// 锁
        /// </summary>
        private readonly object _lockObj = new object();
        /// <summary>
        /// key
        /// </summary>
        private long _keyId = 0;

        /// <summary>
        /// 回调池
        /// </summary>
        private readonly Dictionary<string, T> _callbackDict = new Dictionary<string, T>();


        /// <summary>
        /// 生成新的回调实例
        /// </summary>
        /// <param name="key">回调key</param>
        /// <param name="t"></param>
        public void Add(out string key, out T t)
        {
            // Increment is atomic, so concurrent callers get distinct numbers without holding the
            // lock; the first key is "1".
            long i = System.Threading.Interlocked.Increment(ref _keyId);
            key = i.ToString();
            // T must have a public parameterless constructor, otherwise this call throws before
            // anything is stored.
            t = Activator.CreateInstance<T>();

            lock (_lockObj)
            {
                _callbackDict[key] = t;
            }
        }


        /// <summary>
        /// A missing key returns false and sets t to default(T).
        /// </summary>
        public bool TryGet(string key, out T t)
        {
            lock (_lockObj)
            {
                return _callbackDict.TryGetValue(key, out t);
            }
        }


        /// <summary>
        /// Removing a key that is absent does nothing.
        /// </summary>
        public void Remove(string key)
        {
            lock (_lockObj)
            {
                _callbackDict.Remove(key);
            }
        }

    }
}
