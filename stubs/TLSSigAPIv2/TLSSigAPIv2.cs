using System;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace Common.IM.Util
{
    /// <summary>
    /// 替身：即时通信服务的 UserSig 生成库（不在包源中），按 TimRestService 的调用写成，格式是本替身自己的。
    /// 用密钥对账号、应用号、签发时间和有效期做 HMAC-SHA256，连同这些字段打包成 Json，再做 URL 安全的 base64 编码。
    /// </summary>
    public class TLSSigAPIv2
    {
        private readonly int _sdkAppId;
        private readonly string _key;

        public TLSSigAPIv2(int sdkappid, string key)
        {
            _sdkAppId = sdkappid;
            _key = key;
        }

        /// <summary>
        /// 生成 identifier 的 UserSig，自现在起 expire 秒内有效
        /// </summary>
        public string GenSig(string identifier, int expire)
        {
            var time = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            string sig;
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(_key)))
            {
                sig = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes($"{identifier}:{_sdkAppId}:{time}:{expire}")));
            }
            var json = JsonConvert.SerializeObject(new { identifier, sdkappid = _sdkAppId, time, expire, sig });
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(json)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }
    }
}
