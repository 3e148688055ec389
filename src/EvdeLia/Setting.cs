/*
 * Computes a Base64 HMAC-SHA256 signature of a message with a secret key, next to a static class
 * that holds channel and key settings. Both the key and the message are encoded as ASCII before
 * hashing.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace EvdeLia
{
    /// <summary>
    /// 설정파일
    /// </summary>
    public static class Setting
    {
        public static readonly string CHANNEL_ID = "YOUR_CHANNEL_ID";                  // 채널 ID
        public static readonly string SERVICE_KEY = "YOUR_SERVICE_KEY";                // 서비스 공개 키
        public static readonly string SECRET_KEY = "YOUR_SECRET_KEY";                  // 서비스 비공개 키
    }

    /// <summary>
    /// 유틸 함수
    /// </summary>
    public static class Util
    {
        public static string HashMessage(string message, string secret)
        {
            // A null secret becomes an empty key, so hashing still runs. A null message is not
            // replaced and makes GetBytes throw.
            secret = secret ?? string.Empty;
            ASCIIEncoding encoder = new ASCIIEncoding();
            byte[] keyByte = encoder.GetBytes(secret);
            byte[] messageBytes = encoder.GetBytes(message);
            using (HMACSHA256 hmacsha256 = new HMACSHA256(keyByte))
            {
                byte[] hashmessage = hmacsha256.ComputeHash(messageBytes);
                return Convert.ToBase64String(hashmessage);
            }
        }
    }
}
