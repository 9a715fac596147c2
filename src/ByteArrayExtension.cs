using System.Security.Cryptography;
using System.Text;

/// <summary>
/// GetMD5 gives the MD5 digest of the bytes as lower-case hex, e.g. the login request's signature.
/// </summary>
public static class ByteArrayExtension
{
    public static string GetMD5(this byte[] bytes)
    {
        StringBuilder hex = new StringBuilder();
        foreach (byte b in MD5.HashData(bytes))
        {
            hex.Append(b.ToString("x2"));
        }
        return hex.ToString();
    }
}
