using TORVIVANData.Helper.Interface;

namespace VMInfoFace.Data
{
  /// <summary>
  /// Datacenter of the vCenter inventory
  /// </summary>
  public class Datacenter : IListDetails
  {
    public string ID { get; set; } = "";
    public string Name { get; set; } = "";
    /// <summary>
    /// ID of the datacenter's VM folder. Inventory.Write finds a machine's datacenter by matching
    /// one of the machine's folder IDs to this value.
    /// </summary>
    public string VMFolderID { get; set; } = "";
    public string Details { get; set; } = "";
  }
}
