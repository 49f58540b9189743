/*
 * Abstract base for message elements; its attribute makes Json.NET build each element through a
 * nested converter that reads the elem_type number and creates the matching subclass, so a list of
 * elements deserializes into concrete types. Subclasses override Type, most with their own default
 * value.
 */
#region

using Common.IM.TIMEnum;
using Common.IM.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

#endregion

namespace Common.IM.TIMEntity.Message.Elem
{
    /// <summary>
    /// 消息类型
    /// </summary>
    [JsonConverter(typeof(Elem.ElemConverter))]
    public abstract class Elem
    {
        protected Elem()
        {
        }

        /// <summary>
        /// 消息类型
        /// </summary>
        [JsonProperty("elem_type")]
        public abstract TIMElemType Type { get; set; }

        /// <summary>
        /// Private, so only the attribute on Elem puts it to use.
        /// </summary>
        private class ElemConverter : JsonCreationConverter<Elem>
        {
            protected override Elem Create(System.Type objectType, JObject jObject)
            {
                JProperty property = jObject.Property("elem_type");
                // A missing elem_type falls back to TextElem, whose Type then keeps the enum's
                // default value because TextElem has no initializer.
                if (property is null)
                {
                    return new TextElem();
                }

                // The token value is converted to an int and cast, so any number is accepted; for
                // example, the Custom value yields a CustomElem.
                TIMElemType type = (TIMElemType)System.Convert.ToInt32(property.Value);
                switch (type)
                {
                    case TIMElemType.Text:
                        return new TextElem();
                    case TIMElemType.Image:
                        return new ImageElem();
                    case TIMElemType.Sound:
                        return new SoundElem();
                    case TIMElemType.Custom:
                        return new CustomElem();
                    case TIMElemType.File:
                        return new FileElem();
                    case TIMElemType.GroupTips:
                        return new Common.IM.TIMEntity.Group.GroupTipsElem();
                    case TIMElemType.Face:
                        return new FaceElem();
                    case TIMElemType.Location:
                        return new LocationElem();
                    case TIMElemType.GroupReport:
                        return new GroupReportElem();
                    case TIMElemType.Video:
                        return new VideoElem();
                    case TIMElemType.FriendChange:
                        return new FriendChangeElem();
                    case TIMElemType.ProfileChange:
                        return new ProfileChangeElem();
                    // Numbers not listed above, including ones with no enum member, also become
                    // TextElem, so such input deserializes without error but keeps only fields
                    // that TextElem maps.
                    default:
                        return new TextElem();
                }
            }
        } 
  
    }
}
