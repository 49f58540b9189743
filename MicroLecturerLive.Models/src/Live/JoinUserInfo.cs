/*
 * Value type holding one Url string; each copy is independent.
 */
using Newtonsoft.Json;

namespace MicroLecturerLive.Models.Live
{
    public struct JoinUserInfo
    {
        public string Url { get; set; }
    }
}
