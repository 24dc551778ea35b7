using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace TORVIVANData.Helper
{
  /// <summary>
  /// Conversions of values and of texts that are saved, as the password in the settings
  /// </summary>
  public static class Convert
  {
    #region Public Methods

    /// <summary>
    /// Encrypts a text with AES, the key a random secret kept in this user's application data
    /// </summary>
    /// <param name="pText">Plain text</param>
    /// <returns>Encrypted text as Base64, "" for an empty text</returns>
    public static string Encrypt(string pText)
    {
      // Null and empty both give "", and Decrypt maps "" back to "".
      if (string.IsNullOrEmpty(pText))
        return "";

      // Aes.Create makes a fresh random IV, so the same text encrypts differently on each call.
      using (Aes aes = Aes.Create())
      {
        aes.Key = Key;
        byte[] data = aes.EncryptCbc(Encoding.UTF8.GetBytes(pText), aes.IV);
        // The layout is the IV followed by the ciphertext. Decrypt splits at the block size, so
        // this order must stay.
        byte[] result = new byte[aes.IV.Length + data.Length];
        aes.IV.CopyTo(result, 0);
        data.CopyTo(result, aes.IV.Length);
        return System.Convert.ToBase64String(result);
      }
    }

    /// <summary>
    /// Decrypts a text that <see cref="Encrypt"/> gave
    /// </summary>
    /// <param name="pText">Encrypted text as Base64</param>
    /// <returns>Plain text, "" for an empty text or one that another key encrypted</returns>
    public static string Decrypt(string pText)
    {
      if (string.IsNullOrEmpty(pText))
        return "";

      // Text that is not Base64 throws FormatException, because only CryptographicException is
      // caught below.
      byte[] data = System.Convert.FromBase64String(pText);
      using (Aes aes = Aes.Create())
      {
        aes.Key = Key;
        // BlockSize is 128 bits, so the first 16 bytes are the IV that Encrypt wrote in front.
        int ivLength = aes.BlockSize / 8;
        try
        {
          return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(ivLength), data.AsSpan(0, ivLength)));
        }
        catch (CryptographicException)
        {
          // A padding failure, as with text from another key or damaged data, yields "".
          return "";
        }
      }
    }

    /// <summary>
    /// True when the value is a number
    /// </summary>
    public static bool IsNumber(object pValue)
    {
      // Parsing uses the current culture's number format, and null is never a number.
      return pValue != null && double.TryParse(pValue.ToString(), out _);
    }

    #endregion Public Methods

    #region Private Properties

    private static byte[] Key
    {
      get
      {
        // The key file is per user profile. Replacing or deleting it leaves every saved encrypted
        // text unreadable.
        string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "VMInfoFace", "VMInfoFace.key");
        if (!File.Exists(file))
        {
          Directory.CreateDirectory(Path.GetDirectoryName(file));
          // 32 random bytes select AES-256. The file is created on first use and read again on
          // every access.
          File.WriteAllBytes(file, RandomNumberGenerator.GetBytes(32));
        }
        return File.ReadAllBytes(file);
      }
    }

    #endregion Private Properties
  }
}
