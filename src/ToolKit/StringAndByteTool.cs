/*
 * Converts a string to and from hexadecimal text with every byte XORed by a one-byte key.
 * FromHexString with the same key reverses ToHexString.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace FastCAD.ToolKit
{
    public static class StringAndByteTool
    {
        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="originString"></param>
        /// <param name="key">密钥</param>
        /// <returns></returns>
        public static string ToHexString(this string originString, byte key)
        {
            // Bytes come from Encoding.Default, so the round trip restores the text only when both
            // sides use the same default encoding.
            byte[] bytes = Encoding.Default.GetBytes(originString);
            byte[] codes = new byte[bytes.Length];
            string hexString = string.Empty;
            for (int i = 0; i < bytes.Length; i++)
            {
                //由于知道key是一个字节，那么相当于每一个原字节都和key进行了一次异或运算  
                codes[i] = (byte)(bytes[i] ^ key);

                //string类的Format函数，将一个字符串里面的标识符用后面的参数进行替换，{0}代表第一个参数，{1}代表第二个参数，以此类推  
                hexString += string.Format("{0:X2}", codes[i]);
            }
            // Each byte becomes two uppercase hex digits: 0x41 with key 0x20 becomes 0x61, written
            // "61".
            return hexString;
        }

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="hexString"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string FromHexString(this string hexString, byte key)
        {
            // A trailing odd character is ignored because the length is halved. A pair that is not
            // valid hex makes Convert.ToByte throw.
            byte[] bytes = new byte[hexString.Length / 2];

            for (int i = 0; i < hexString.Length / 2; i++)
            {
                //使用Convert.ToByte(hexString.Substring(i * 2, 2), 16)，可以将一个两位的16进制字符串转换成byte值  
                bytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);

                //核心解密代码：与key再次进行异或运算，还原到原来未加密的数值  
                bytes[i] = (byte)(bytes[i] ^ key);
            }
            return Encoding.Default.GetString(bytes);
        }
    }
}
