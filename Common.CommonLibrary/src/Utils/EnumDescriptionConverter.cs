/*
 * Converts enums to and from their description text in JSON, unwrapping Nullable<T> so plain and
 * nullable enum members both work. Writing emits GetDescription's text, and reading scans every
 * value of the enum for a matching description. A null token or unmatched text gives the enum's
 * zero value for a plain enum and null for a nullable one.
 */
using System;
using Common.CommonLibrary.Extensions;
using Newtonsoft.Json;

namespace Common.CommonLibrary.Utils
{
    /// <summary>
    /// 枚举与其 Description 文本互转的 Json 转换器，也支持可空枚举
    /// </summary>
    public class EnumDescriptionConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }
            writer.WriteValue(((Enum)value).GetDescription());
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // For Nullable<Color>, enumType is Color and differs from objectType, which is how the
            // two fallbacks below return null instead of a zero value.
            var enumType = Nullable.GetUnderlyingType(objectType) ?? objectType;
            if (reader.TokenType == JsonToken.Null)
            {
                return enumType == objectType ? Activator.CreateInstance(enumType) : null;
            }
            var description = reader.Value?.ToString();
            foreach (Enum item in Enum.GetValues(enumType))
            {
                if (item.GetDescription() == description)
                {
                    return item;
                }
            }
            return enumType == objectType ? Activator.CreateInstance(enumType) : null;
        }

        public override bool CanConvert(Type objectType)
        {
            return (Nullable.GetUnderlyingType(objectType) ?? objectType).IsEnum;
        }
    }
}
