/*
 * Extension helpers for working with the native C API and its results. They map raw numeric return
 * values onto TIMErrCode and TIMResult and report whether the call succeeded. They also encode
 * strings as UTF-8 bytes and read zero-terminated UTF-8 strings back from native pointers.
 * GetPercent turns progress sizes into a whole percentage. MarshalNativeToManaged measures the
 * string length with the private GetNativeDataSize before copying, and no method keeps any state.
 */
using Common.IM.Model;
using Common.IM.TIMEnum;
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Common.IM.Extensions
{
    public static class IMExtensions
    {
        /// <summary>
        /// 返回true表明返回成功
        /// </summary>
        /// <param name="code"></param>
        /// <param name="errCode"></param>
        /// <returns></returns>
        public static bool IsCodeSuccess(this uint code, out TIMErrCode errCode)
        {
            // The uint is reinterpreted as int before the enum cast, so only an exact match with
            // ERR_SUCC counts as success.
            errCode = (TIMErrCode)(int)code;
            return errCode == TIMErrCode.ERR_SUCC;
        }
        /// <summary>
        /// 返回true表明返回成功
        /// </summary>
        /// <param name="val"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public static bool IsResultSuccess(this int val, out TIMResult result)
        {
            result = (TIMResult)val;
            return result == TIMResult.Success;
        }


        // NT中的UNICODE转换为UTF8
        public static byte[] ToUTF8Bytes(this string unicodeString)
        {
            UTF8Encoding utf8 = new UTF8Encoding();
            return utf8.GetBytes(unicodeString);
        }

        /// <summary>
        /// 获取进度条百分比
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static int GetPercent(this AbstractProgressInfo info)
        {
            // A missing info or a zero total gives 0, which also avoids dividing by zero below.
            if (info == null || info.TotalSize == 0)
            {
                return 0;
            }
            // Clamps to 100 when the current size reaches or overshoots the total.
            if (info.CurSize >= info.TotalSize)
            {
                return 100;
            }
            // Integer division truncates, e.g. CurSize 199 of TotalSize 200 gives 19900 / 200 =
            // 99, not 100.
            return (int)((info.CurSize * 100) / info.TotalSize);
        }

        /// <summary>
        /// C API字符串转换为C#字符串
        /// </summary>
        /// <param name="pNativeData">字符串指针</param>
        /// <returns>C#字符串</returns>
        public static String MarshalNativeToManaged(this IntPtr pNativeData)
        {
            // A null pointer maps to null, while a pointer to a zero byte maps to an empty string.
            if (pNativeData == IntPtr.Zero)
            {
                return null;
            }
            var bufSize = GetNativeDataSize(pNativeData);
            if (0 == bufSize)
            {
                return "";
            }
            byte[] byData = new byte[bufSize];
            Marshal.Copy(pNativeData, byData, 0, bufSize);
            return Encoding.UTF8.GetString(byData);
        }

        // 获取C API传进来的字符串长度
        private static int GetNativeDataSize(IntPtr ptr)
        {
            int len = 0;
            // Counts bytes up to the first zero byte, e.g. 'a','b',0 gives 2, so the native string
            // must be zero-terminated.
            while (Marshal.ReadByte(ptr, len) > 0)
            {
                len += 1;
            }
            return len;
        }
    }
}
