using System;

namespace VMInfoFace.Data
{
  /// <summary>
  /// Conversions of sizes and addresses used by the data classes and the vCenter interface
  /// </summary>
  public static class Helper
  {
    #region Public Methods

    /// <summary>
    /// Kilobytes to megabytes
    /// </summary>
    /// <param name="pKB">Size in KB</param>
    /// <returns>Size in MB</returns>
    public static Int64 KBtoMB(Int64 pKB)
    {
      // Integer division truncates, so 1536 KB gives 1 MB and anything under 1024 KB gives 0.
      return pKB / 1024;
    }

    /// <summary>
    /// Bytes to megabytes
    /// </summary>
    /// <param name="pBytes">Size in bytes</param>
    /// <returns>Size in MB</returns>
    public static Int64 GetMB(Int64 pBytes)
    {
      // This truncates twice, for example 1,572,864 bytes gives 1536 KB and then 1 MB.
      return KBtoMB(pBytes / 1024);
    }

    /// <summary>
    /// Server it is necessary contain two strings. HTTPS:// and /SDK, insensitive case.
    /// If server do not contain the strings then it will put on them
    /// </summary>
    /// <param name="pServer">Server URL</param>
    /// <returns>Checked server URL</returns>
    public static string CheckServerURL(string pServer)
    {
      // The upper-case copy is used only for the checks, and the returned URL keeps the caller's
      // casing.
      string server = pServer.ToUpper();

      return (server.StartsWith("HTTPS://") ? "" : "https://") + pServer + (server.EndsWith("/SDK") ? "" : "/sdk");
    }

    #endregion Public Methods
  }
}
