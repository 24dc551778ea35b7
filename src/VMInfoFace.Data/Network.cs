namespace VMInfoFace.Data
{
  /// <summary>
  /// Network and its bandwidth
  /// </summary>
  public class Network
  {
    public string Name { get; set; } = "";
    /// <summary>
    /// Read with int.Parse from the configuration file, in whatever unit the file uses.
    /// </summary>
    public int Bandwidth { get; set; }
  }
}
