using System;
using System.Security.Cryptography;
using System.Text;

public static class Encrypter
{
    /// <summary>MD5 of the UTF-8 text as lower-case hex.</summary>
    static public string GetMd5(string text)
    {
        using (var md5 = MD5.Create())
        {
            return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLowerInvariant();
        }
    }
}
