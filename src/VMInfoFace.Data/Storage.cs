using System;

namespace VMInfoFace.Data
{
  /// <summary>
  /// Storage file of a virtual machine
  /// </summary>
  public class Storage
  {
    /// <summary>
    /// Capacity is expected in MB, and Machine.StorageAdd converts from bytes.
    /// </summary>
    public Storage(string pName, Int64 pCapacity)
    {
      Name = pName;
      Capacity = pCapacity;
    }

    public string Name { get; set; } = "";

    /// <summary>
    /// Capacity in MB
    /// </summary>
    public Int64 Capacity { get; set; }
  }
}
