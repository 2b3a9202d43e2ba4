/*
 * Turns a string into its MD5 digest as uppercase hex, reading the UTF-8 bytes of the string.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Common.Util
{
    internal class Md5
    {
        public static String Md5Hash(String str)
        {
            StringBuilder hashString = new StringBuilder();
            using (HashAlgorithm hash = new MD5CryptoServiceProvider())
            {
                // "X2" writes each byte as two uppercase hex digits, so the result is always 32
                // characters.
                foreach (byte b in hash.ComputeHash(Encoding.UTF8.GetBytes(str)))
                    hashString.Append(b.ToString("X2"));
            }
            return hashString.ToString();
        }
    }
}
