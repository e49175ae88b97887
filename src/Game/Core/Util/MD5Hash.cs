/*
 * Returns the MD5 digest of a string's UTF-8 bytes as lowercase hexadecimal. Each byte is padded
 * to two digits, so the result is always 32 characters.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Game.Core.Util
{
    public static class MD5Hash
    {
        public static string Compute(string input)
        {
            UTF8Encoding UTF8 = new UTF8Encoding();
            Byte[] encodedBytes = UTF8.GetBytes(input);

            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            Byte[] originalBytes = md5.ComputeHash(encodedBytes);

            string resultValue = string.Empty;

            for (int i = 0; i < originalBytes.Length; i++)
            {
                // Padding keeps small bytes at two digits: 0x0A gives "a", which is padded to
                // "0a".
                resultValue += Convert.ToString(originalBytes[i], 16).PadLeft(2, '0');
            }

            return resultValue.PadLeft(32, '0');
        }
    }
}
