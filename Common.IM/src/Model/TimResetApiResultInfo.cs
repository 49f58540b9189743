using Newtonsoft.Json;

namespace Common.IM.Model
{
    /// <summary>
    /// Class TimResetApiResultInfo.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class TimResetApiResultInfo<T>
    {
        /// <summary>
        /// Gets or sets the action status.
        /// </summary>
        /// <value>The action status.</value>
        [JsonProperty("ActionStatus")]
        public string ActionStatus { get; set; }
        /// <summary>
        /// Gets or sets the error information.
        /// </summary>
        /// <value>The error information.</value>
        [JsonProperty("ErrorInfo")]
        public string ErrorInfo { get; set; }
        /// <summary>
        /// Gets or sets the error code.
        /// </summary>
        /// <value>The error code.</value>
        [JsonProperty("ErrorCode")]
        public int ErrorCode { get; set; }

        /// <summary>
        /// Gets or sets the query result.
        /// </summary>
        /// <value>The query result.</value>
        [JsonProperty("QueryResult")]
        public T QueryResult { get; set; }

        /// <summary>
        /// Gets or sets the error list.
        /// </summary>
        /// <value>The error list.</value>
        [JsonProperty("ErrorList")]
        public UserStatusErrorlist[] ErrorList { get; set; }
    }

    /// <summary>
    /// Class UserStatusErrorlist.
    /// </summary>
    public class UserStatusErrorlist
    {
        /// <summary>
        /// Gets or sets to account.
        /// </summary>
        /// <value>To account.</value>
        public string To_Account { get; set; }
        /// <summary>
        /// Gets or sets the error code.
        /// </summary>
        /// <value>The error code.</value>
        public int ErrorCode { get; set; }
    }
}
