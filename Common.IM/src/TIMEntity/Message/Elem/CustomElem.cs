/*
 * Custom message element whose payload is a JSON string in Data; GetData and SetData convert
 * between that string and a CustomDataInfo through extension methods from the common library. The
 * generic SetData builds a new CustomDataInfo, stores it in Data and also returns it, so the
 * caller can keep the object.
 */
#region

using Common.CommonLibrary.Extensions;
using Common.IM.Enums;
using Common.IM.Model;
using Common.IM.TIMEnum;
using Newtonsoft.Json;

#endregion

namespace Common.IM.TIMEntity.Message.Elem
{
    /// <summary>
    /// 自定义消息类型
    /// </summary>

    public class CustomElem : Common.IM.TIMEntity.Message.Elem.Elem
    {
        public CustomElem()
        {
        }

        /// <summary>
        /// 自定义消息类型
        /// </summary>

        public override TIMElemType Type { get; set; } = TIMElemType.Custom;

        /// <summary>
        /// 自定义Data
        /// </summary>

        [JsonProperty("custom_elem_data")]
        public string Data { get; set; }

        /// <summary>
        /// 自定义描述
        /// </summary>

        [JsonProperty("custom_elem_desc")]
        public string Desc { get; set; }

        [JsonProperty("custom_elem_ext")]
        public string Ext { get; set; }

        [JsonProperty("custom_elem_sound")]
        public string Sound { get; set; }

        /// <summary>
        /// 解析CustomElem.Data
        /// </summary>
        /// <returns></returns>
        public CustomDataInfo GetData()
        {
            // Parses Data on every call, so changes made to the returned object do not reach Data
            // until SetData is called with it.
            return Data.JsonDeserializeObject<CustomDataInfo>();
        }

        /// <summary>
        /// 设置CustomElem.Data
        /// </summary>
        /// <param name="info"></param>
        public void SetData(CustomDataInfo info)
        {
            Data = info.JsonSerializeObject();
        }

        /// <summary>
        /// 设置CustomElem.Data
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="t"></param>
        public CustomDataInfo SetData<T>(CustomDataType dataType,T t)
        {
            CustomDataInfo customData = new CustomDataInfo();
            // The type tag and value go into the info before serialization, because SetData turns
            // it into a string at once; any earlier Data is replaced.
            customData.Set(dataType, t);

            SetData(customData);

            return customData;
        }

        public override string ToString()
        {
            return $"[CustomElem]Data={Data}";
        }
    }
}
