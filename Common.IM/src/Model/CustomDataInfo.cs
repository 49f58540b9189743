using Common.CommonLibrary.Extensions;
using Common.CommonLibrary.Utils;
using Common.IM.Enums;
using Newtonsoft.Json;

namespace Common.IM.Model
{
    /// <summary>
    /// Class CustomDataInfo.
    /// </summary>
    public class CustomDataInfo
    {
        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        [JsonProperty("dataType")]
        [JsonConverter(typeof(EnumDescriptionConverter))]
        public CustomDataType? Type { get; set; }

        /// <summary>
        /// Gets or sets the body.
        /// </summary>
        /// <value>The body.</value>
        [JsonProperty("dataBody")]
        public string Body { get; set; }

        /// <summary>
        /// Gets the body.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns>T.</returns>
        public T GetBody<T>()
        {
            // Body holds JSON text that is parsed again on every call; the T requested should
            // match the type given to Set.
            return Body.JsonDeserializeObject<T>();
        }

        /// <summary>
        /// Sets the specified type.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="type">The type.</param>
        /// <param name="t">The t.</param>
        public void Set<T>(CustomDataType type, T t)
        {
            // Type and Body are always assigned together here, so the body matches the declared
            // data type.
            Type = type;
            // The payload is serialized to a JSON string, so it is nested as a string inside the
            // dataBody field.
            Body = t.JsonSerializeObject();
        }
    }

}
