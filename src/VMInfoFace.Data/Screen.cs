namespace VMInfoFace.Data
{
  /// <summary>
  /// Screen of a virtual machine's guest
  /// </summary>
  public class Screen
  {
    /// <summary>
    /// Copied from the guest screen info. Width and Height stay 0 when the guest reports none.
    /// </summary>
    public int Width { get; set; }
    public int Height { get; set; }
  }
}
