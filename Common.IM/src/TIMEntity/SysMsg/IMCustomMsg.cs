/*
 * Defines the JSON shapes used for system and custom messages, with camelCase keys. Several raw
 * string fields have computed, JsonIgnore companions that turn them into enums. In IMSysCustomMsg,
 * BizIdentifier and Command are mapped through the ToEnum extension, and the payload is decoded on
 * demand by GetContent. In IMSysMessage, TemplateCode parses TemplateCodeStr. Customparam picks
 * the jump parameter from the PC config or the teacher config. The live-message parameter classes
 * describe what such a parameter may contain.
 */
using Common.CommonLibrary.Extensions;
using Common.IM.Enums;
using Common.IM.TIMEnum;
using Newtonsoft.Json;
using System;

namespace Common.IM.TIMEntity.SysMsg
{
    /// <summary>
    /// 系统消息分类
    /// </summary>
    public class IMSysClassifications
    {
        /// <summary>
        /// 未读数量
        /// </summary>
        [JsonProperty("unReadMsgNum")]
        public int UnReadMsgNum { get; set; }

        /// <summary>
        /// 消息类型
        /// </summary>
        [JsonProperty("msgTypeNumber")]
        public string MsgTypeNumber { get; set; }

        /// <summary>
        /// 消息类别名称
        /// </summary>
        [JsonProperty("msgTypeDesc")]
        public string MsgTypeDesc { get; set; }

        /// <summary>
        /// 最新1条消息内容
        /// </summary>
        [JsonProperty("latestMsgContent")]
        public string LatestMsgContent { get; set; }


        /// <summary>
        /// 最新1条消息四舍五入秒时间戳
        /// </summary>
        [JsonProperty("latestMsgSendTime")]
        public string LatestMsgSendTime { get; set; }
    }

    /// <summary>
    /// 自定义消息 (如：心跳消息)
    /// </summary>
    public class IMSysCustomMsg
    {
        /// <summary>
        /// 消息业务类型
        /// </summary>
        [JsonProperty("bizIdentifier")]
        public string BizIdentifier { get; set; }
        /// <summary>
        /// Computed on each read from BizIdentifier and excluded from JSON, so it always follows
        /// the current string.
        /// </summary>
        [JsonIgnore]
        public BizIdentifyType? BizIdentifyType => this.BizIdentifier.ToEnum<BizIdentifyType>();


        /// <summary>
        /// 命令
        /// </summary>
        [JsonProperty("command")]
        public string Command { get; set; }
        /// <summary>
        /// Like BizIdentifyType, this reflects the current Command string on each read and is never
        /// serialized.
        /// </summary>
        [JsonIgnore]
        public ServerCommandType? CommandType => this.Command.ToEnum<ServerCommandType>();


        /// <summary>
        /// 自定义消息内容
        /// </summary>
        [JsonProperty("customContent")]
        public string CustomContent { get; set; }

        /// <summary>
        /// The caller chooses the target type. The result depends on CustomContent being JSON of
        /// that shape.
        /// </summary>
        public T GetContent<T>()
        {
            // Deserialization is left to the JsonDeserializeObject extension; nothing is cached,
            // so each call parses the text again.
            return this.CustomContent.JsonDeserializeObject<T>();
        }
    }


    /// <summary>
    /// 系统消息
    /// </summary>
    public class IMSysMessage
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }
        /// <summary>
        /// 批次ID
        /// </summary>
        [JsonProperty("batchId")]
        public string BatchId { get; set; }
        /// <summary>
        /// 标题
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
        /// <summary>
        /// 消息内容
        /// </summary>
        [JsonProperty("content")]
        public string Content { get; set; }
        /// <summary>
        /// 读取状态
        /// </summary>
        [JsonProperty("read")]
        public string Read { get; set; }
        /// <summary>
        /// 发送时间
        /// </summary>
        [JsonProperty("sendTime")]
        public string SendTime { get; set; }
        /// <summary>
        /// 消息类型
        /// </summary>
        [JsonProperty("messageType")]
        public string MessageType { get; set; }
        /// <summary>
        /// 消息类别名称
        /// </summary>
        [JsonProperty("messageTypeName")]
        public string MessageTypeName { get; set; }
        /// <summary>
        /// 外部跳转方式
        /// </summary>
        [JsonProperty("showWay")]
        public string ShowWay { get; set; }


        /// <summary>
        /// 系统消息模板code
        /// </summary>
        public SysMessageTemplateCode TemplateCode
        {
            // Recomputed on every read from TemplateCodeStr. The property has no setter, so it
            // cannot be assigned directly.
            get
            {
                // Any exception thrown by Enum.Parse, such as an unknown name, is swallowed, and
                // the getter falls through to None.
                try
                {
                    // A null or empty code never reaches Enum.Parse and yields None directly.
                    if (!string.IsNullOrEmpty(this.TemplateCodeStr))
                    {
                        // Enum.Parse is case-sensitive and also accepts a numeric string. For
                        // example, "3" becomes the value 3 even if no member has that number.
                        return (SysMessageTemplateCode)Enum.Parse(typeof(SysMessageTemplateCode), this.TemplateCodeStr);
                    }
                }
                catch (Exception) { }
                // Reached when the string is empty, null or unparseable.
                return SysMessageTemplateCode.None;
            }
        }


        /// <summary>
        /// 消息code
        /// </summary>
        [JsonProperty("templateCode")]
        public string TemplateCodeStr { get; set; }


        /// <summary>
        /// PC端跳转配置参数
        /// </summary>
        [JsonProperty("pcClientExOpConfig")]
        public SysMsgClientExOpConfig PcClientExOpConfig { get; set; }


        /// <summary>
        /// 教师端跳转配置参数
        /// </summary>
        [JsonProperty("teachClientExOpConfig")]
        public SysMsgClientExOpConfig TeachClientExOpConfig { get; set; }


        /// <summary>
        /// The PC config takes priority. The teacher config is consulted only when the PC config
        /// object is null. If a PC config exists but its CustomParam is null, the result is null
        /// even when the teacher config has a value.
        /// </summary>
        [JsonIgnore]
        public string Customparam
        {
            get
            {
                if (this.PcClientExOpConfig != null)
                {
                    return this.PcClientExOpConfig.CustomParam;
                }
                else if (this.TeachClientExOpConfig != null)
                {
                    return this.TeachClientExOpConfig.CustomParam;
                }
                return null;

            }
        }
    }
    /// <summary>
    /// 端上操作配置
    /// </summary>
    public class SysMsgClientExOpConfig
    {
        /// <summary>
        /// 额外参数
        /// </summary>
        [JsonProperty("customParam",NullValueHandling = NullValueHandling.Ignore)]
        public string CustomParam { get; set; }


        /// <summary>
        /// 操作按钮文本
        /// </summary>
        [JsonProperty("text")]
        public string Text { get; set; }


        /// <summary>
        /// 跳转地址
        /// </summary>
        [JsonProperty("url", NullValueHandling = NullValueHandling.Ignore)]
        public string Url { get; set; }


        /// <summary>
        /// true-内嵌h5
        /// 跳转h5--拼装模板如下
        /// 正式环境(join/?courseId=655&id=151&trainId=0&show_title=1&progress_bar=1)
        /// 测试环境(/tp-u-niu/seat?courseId=655&id=151&trainId=0&show_title=1&progress_bar=1)
        /// </summary>
        [JsonProperty("isInnerH5")]
        public bool IsInnerH5 { get; set; }
    }

    /// <summary>
    /// 系统消息扩展-直播消息自定义参数
    /// </summary>
    public class SysMsgExOpConfigLiveMsgCustomParam
    {
        /// <summary>
        /// 参数域名(小于校验短启用)
        /// </summary>
        [JsonProperty("domain")]
        public string Domain { get; set; }

        /// <summary>
        /// 参数
        /// </summary>
        [JsonProperty("query")]
        public SysMsgExOpConfigLiveMsgParam Query { get; set; }
    }
    /// <summary>
    /// 系统消息扩展-直播消息自定义--参数
    /// </summary>
    public class SysMsgExOpConfigLiveMsgParam
    {
        /// <summary>
        /// Course identifier, carried as a string; it is one of the keys in the query part of the
        /// jump URL.
        /// </summary>
        [JsonProperty("courseId")]
        public string CourseId { get; set; }

        /// <summary>
        /// Kept as a string; it fills the id key of the same query.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Training identifier as a string; it fills the trainId key of the query.
        /// </summary>
        [JsonProperty("trainId")]
        public string TrainId { get; set; }
    }


    /// <summary>
    /// 群系统消息
    /// </summary>
    public class SysGroupCmdMessage
    {
    }
}
