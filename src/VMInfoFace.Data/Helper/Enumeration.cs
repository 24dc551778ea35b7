using System;

namespace TORVIVANData.Helper
{
  /// <summary>
  /// Helper for enumerations
  /// </summary>
  public static class Enumeration
  {
    /// <summary>
    /// Enumeration value of a name
    /// </summary>
    public static T Parse<T>(string pName) where T : struct, Enum
    {
      // The match is case-sensitive, and an unknown name throws ArgumentException.
      return Enum.Parse<T>(pName);
    }
  }
}
