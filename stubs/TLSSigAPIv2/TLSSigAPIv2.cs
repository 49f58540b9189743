using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace Common.IM.Util
{
    /// <summary>
    /// 替身：即时通信服务的 UserSig 生成库（不在包源中），按 TimRestService 的调用写成。
    /// 用密钥对账号、应用号、签发时间和有效期做 HMAC-SHA256，连同这些字段打包成 Json，
    /// zlib 压缩后 base64 编码，并把 '+' '/' '=' 换成 '*' '-' '_' 以便放进 URL。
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
        public string GenSig(string identifier, int expire = 180 * 86400)
        {
            var time = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            var content = $"TLS.identifier:{identifier}\nTLS.sdkappid:{_sdkAppId}\nTLS.time:{time}\nTLS.expire:{expire}\n";
            string sig;
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(_key)))
            {
                sig = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(content)));
            }
            var json = JsonConvert.SerializeObject(new Dictionary<string, object>
            {
                ["TLS.ver"] = "2.0", ["TLS.identifier"] = identifier, ["TLS.sdkappid"] = _sdkAppId,
                ["TLS.expire"] = expire, ["TLS.time"] = time, ["TLS.sig"] = sig,
            });
            return Convert.ToBase64String(Zlib(Encoding.UTF8.GetBytes(json))).Replace('+', '*').Replace('/', '-').Replace('=', '_');
        }

        /// <summary>
        /// zlib 格式：两字节头、deflate 数据、大端 Adler-32 校验
        /// </summary>
        private static byte[] Zlib(byte[] data)
        {
            using (var output = new MemoryStream())
            {
                output.WriteByte(0x78);
                output.WriteByte(0x9C);
                using (var deflate = new DeflateStream(output, CompressionMode.Compress, true))
                {
                    deflate.Write(data, 0, data.Length);
                }
                uint a = 1, b = 0;
                foreach (var d in data)
                {
                    a = (a + d) % 65521;
                    b = (b + a) % 65521;
                }
                var adler = (b << 16) | a;
                output.Write(new[] { (byte)(adler >> 24), (byte)(adler >> 16), (byte)(adler >> 8), (byte)adler }, 0, 4);
                return output.ToArray();
            }
        }
    }
}
