/*
 * Holds the parsed group state: speaker slots in SpeakDict, the screen-sharing user and two
 * permission flags. The constants are the string keys, and the first three match the slot names
 * listed on SpeakInfo.CustomKey.
 */
using MicroLecturerLive.Models.Enums;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MicroLecturerLive.Models.Live
{
    public class LiveGroupCustomInfo
    {
        public const string PresenterKey = "TRTCMain";
        public const string SpeakOneKey = "TRTCTwo";
        public const string SpeakTwoKey = "TRTCThree";
        public const string ScreenShareIdKey = "ScreenShareUId";
        public const string IsAllowApplySpeakKey = "HandReqStatus";
        public const string IsAllowSendMessageKey = "ForbidMsgStatus";

        /// <summary>
        /// Not initialized, so it starts null until assigned.
        /// </summary>
        public Dictionary<string, SpeakInfo> SpeakDict { get; set; }
        public string ScreenShareId { get; set; }
        public bool IsAllowApplySpeak { get; set; }
        public bool IsAllowSendMessage { get; set; }
    }
}
