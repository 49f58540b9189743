/*
 * Converts objects to and from JSON text with DataContractJsonSerializer, using UTF-8 through a
 * memory stream in both directions. Types therefore need DataContract and DataMember attributes
 * that name their JSON keys.
 */
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace UpdateDetection.Common
{
    /// <summary>
    /// 序列化帮助类
    /// </summary>
    static class SerializeHelper
    {
        /// <summary>
        /// Json序列化
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="target"></param>
        /// <returns></returns>
        public static string JsonSerialize<T>(T target)
        {
            // Uses the runtime type, not T, so a derived object writes its own members; a null
            // target throws here.
            var serializer = new DataContractJsonSerializer(target.GetType());
            using (MemoryStream memoery = new MemoryStream())
            {
                serializer.WriteObject(memoery, target);
                return Encoding.UTF8.GetString(memoery.ToArray());
            }
        }

        /// <summary>
        /// Json反序列化
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="target"></param>
        /// <returns></returns>
        public static T JsonDeserialize<T>(string target)
        {
            using (MemoryStream memoery = new MemoryStream(Encoding.UTF8.GetBytes(target)))
            {
                var serializer = new DataContractJsonSerializer(typeof(T));
                // Text that is not valid JSON for T makes ReadObject throw.
                return (T)serializer.ReadObject(memoery);
            }
        }
    }
}
