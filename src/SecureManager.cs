using System;
using System.Globalization;
using System.Text;

/// <summary>
/// The encoding of every field exchanged with the game server: Base64 of the UTF-8 text, so a
/// field decodes back to what was sent and is safe in a form. Numbers travel as invariant
/// decimal text. ServerAddress is the server: GAME_SERVER (host:port), this machine by default.
/// </summary>
public static class SecureManager
{
    public static string ServerAddress
    {
        get { return "http://" + (Environment.GetEnvironmentVariable("GAME_SERVER") ?? "127.0.0.1:8765") + "/"; }
    }

    public static string TotalEncrypt(string text)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
    }

    public static string TotalEncrypt(int value)
    {
        return TotalEncrypt(value.ToString(CultureInfo.InvariantCulture));
    }

    public static string TotalDecrypt(string text)
    {
        return Encoding.UTF8.GetString(Convert.FromBase64String(text));
    }

    public static int TotalDecryptToInt(string text)
    {
        return int.Parse(TotalDecrypt(text), CultureInfo.InvariantCulture);
    }

    public static float TotalDecryptToFloat(string text)
    {
        return float.Parse(TotalDecrypt(text), CultureInfo.InvariantCulture);
    }
}
