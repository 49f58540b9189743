/*
 * A Json.NET converter that writes an enum member as the text of its DescriptionAttribute and
 * reads that text back into a member. For example, ConversationModelEnum.Video is written as "视频",
 * and reading "视频" returns Video. A JSON null maps to a C# null in both directions.
 */
using MicroLecturerLive.Models.Converter;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
namespace MicroLecturerLive.Models.Converter
{
    internal class EnumDescriptionConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (null == value)
            {
                writer.WriteNull();

                return;
            }

            Enum item = (Enum)value;
            // Finds the field whose name matches the member's ToString() and reads its
            // Description.
            string description = item.GetType().GetField(item.ToString()).GetCustomAttribute<DescriptionAttribute>().Description;

            writer.WriteValue(description);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            string description = reader.Value?.ToString();

            // Checks members in declaration order and returns the first whose Description matches.
            // If none matches, FirstOrDefault returns null.
            return Enum.GetValues(objectType)
                                .Cast<Enum>()
                                .FirstOrDefault(t =>
                                {
                                    FieldInfo field = objectType.GetField(t.ToString());
                                    DescriptionAttribute attribute = field.GetCustomAttribute<DescriptionAttribute>();

                                    return attribute.Description == description;
                                });
        }

        public override bool CanConvert(Type objectType)
        {
            // Claims every type; the read and write methods still cast to Enum.
            return true;
        }
    }
}
