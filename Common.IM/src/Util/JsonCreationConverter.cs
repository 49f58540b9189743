/*
 * Base class for Newtonsoft converters that choose a concrete object from the JSON content before
 * filling it in. A subclass implements Create to inspect the loaded JObject and return an
 * instance. ReadJson then populates that instance from the same JSON.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace Common.IM.Util
{
    /// <summary>
    /// Applies to T and to every type assignable to T.
    /// </summary>
    public abstract class JsonCreationConverter<T> : JsonConverter
    {
        protected abstract T Create(Type objectType, JObject jObject);

        /// <summary>
        /// Returning false makes Newtonsoft use its default writer, so WriteJson is not called
        /// during serialization.
        /// </summary>
        public override bool CanWrite
        {
            get { return false; }
        }

        public override bool CanConvert(Type objectType)
        {
            return typeof(T).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader,
            Type objectType,
            object existingValue,
            JsonSerializer serializer)
        {
            // A JSON null produces null without calling Create.
            if (reader.TokenType == JsonToken.Null)
                return null;

            // Reads the whole object into memory so Create can inspect any property.
            var jObject = JObject.Load(reader);

            T target = Create(objectType, jObject);
            // A fresh reader over the same JObject is used because the original reader has already
            // been consumed by Load.
            serializer.Populate(jObject.CreateReader(), target);
            return target;
        }

        public override void WriteJson(JsonWriter writer,
            object value,
            JsonSerializer serializer)
        {
            throw new NotImplementedException();
        }
    }
}
