/*
 * Converts objects to and from UTF-8 JSON text using DataContractJsonSerializer.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization.Json;
using System.IO;

namespace UpdateDepend.Common
{
    internal static class SerializeHelper
    {
        public static string JsonSerialize<T>(T target)
        {
            // Serializes by the runtime type rather than T, so a derived instance writes its own
            // members; a null target throws here.
            Type jsonT = target.GetType();

            DataContractJsonSerializer ser = new DataContractJsonSerializer(jsonT);

            using (MemoryStream stream = new MemoryStream())
            {
                ser.WriteObject(stream, target);

                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T JsonDeserialize<T>(string target)
        {
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(target)))
            {
                var ser = new DataContractJsonSerializer(typeof(T));

                // Invalid JSON makes ReadObject throw; a result that does not fit T makes the cast
                // throw.
                object resultData = ser.ReadObject(stream);
                return (T)resultData;
            }

        }
    }
}
