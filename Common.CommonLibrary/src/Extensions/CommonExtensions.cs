using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace Common.CommonLibrary.Extensions
{
    /// <summary>
    /// 字符串、Json 与枚举的常用扩展方法
    /// </summary>
    public static class CommonExtensions
    {
        /// <summary>
        /// 字符串是否为 null 或空
        /// </summary>
        public static bool IsNullOrEmpty(this string str)
        {
            return string.IsNullOrEmpty(str);
        }

        /// <summary>
        /// 对象序列化为 Json（枚举按数值，除非成员上标了转换器）
        /// </summary>
        public static string JsonSerializeObject(this object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// Json 反序列化为对象，null 或空字符串返回默认值
        /// </summary>
        public static T JsonDeserializeObject<T>(this string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }
            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// 按成员的 Description 文本取枚举值，没有匹配时返回 null
        /// </summary>
        public static T? ToEnum<T>(this string description) where T : struct, Enum
        {
            foreach (T item in Enum.GetValues(typeof(T)))
            {
                if (item.GetDescription() == description)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// 取枚举成员的 Description 文本，没有标注时返回成员名
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
        }
    }
}
