namespace Common.Model.PluginsModel.Net
{
    /// <summary>
    /// GetToken接口返回值
    /// </summary>
    public class EordersGetTokenResult
    {
        /// <summary>
        /// token
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("token")]
        public string Token { get; set; }
    }
}
