/*
 * Converts strings to and from Base64 by way of their UTF-8 bytes, and tests whether a string
 * parses as Base64.
 */
using System;
using System.Text;

public static class Base64Helper
{

    // Encode
    public static string Encode(string data)
    {
        byte[] encbuff = System.Text.Encoding.UTF8.GetBytes(data);
        string encodedString = Convert.ToBase64String(encbuff);
        return encodedString;
    }

    // Decode
    public static string Decode(string base64String)
    {
        byte[] decbuff = Convert.FromBase64String(base64String);
        string decodedString = System.Text.Encoding.UTF8.GetString(decbuff, 0, decbuff.Length);
        return decodedString;
    }

    /// <summary>
    /// Returns true only for text that is non-empty, does not begin with a backslash, parses as
    /// Base64, and has a length without spaces that is a multiple of four; a parse failure is
    /// caught and yields false.
    /// </summary>
    public static bool IsEncoded(string str)
    {
        try
        {
            if (string.IsNullOrEmpty(str))
            {
                return false;
            }

            if (str.StartsWith(@"\"))
            {
                return false;
            }

            // If no exception is caught, the string is encoded
            Convert.FromBase64String(str);

            // Encoded data length can be divided by 4
            return (str.Replace(" ", "").Length % 4 == 0);
        }
        catch
        {
            return false;
        }
    }
}
