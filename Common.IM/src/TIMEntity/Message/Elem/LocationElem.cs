#region

using Common.IM.TIMEnum;
using Newtonsoft.Json;

#endregion

namespace Common.IM.TIMEntity.Message.Elem
{
    /// <summary>
    /// 地理位置消息类型
    /// </summary>
    
    public class LocationElem : Common.IM.TIMEntity.Message.Elem.Elem
    {
        /// <summary>
        /// 地理位置消息类型
        /// </summary>

        public override TIMElemType Type { get; set; } = TIMElemType.Location;

        /// <summary>
        /// 位置描述
        /// </summary>
        [JsonProperty("location_elem_desc")]
        public string Desc { get; set; }

        /// <summary>
        /// 经度
        /// </summary>
        [JsonProperty("location_elem_longitude")]
        public double Longitude { get; set; }

        /// <summary>
        /// 纬度
        /// </summary>
        [JsonProperty("location_elem_latitude")]
        public double Latitude { get; set; }
    }
}
