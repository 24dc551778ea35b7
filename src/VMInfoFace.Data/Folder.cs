using TORVIVANData.Helper.Interface;

namespace VMInfoFace.Data
{
  /// <summary>
  /// Folder of the vCenter inventory
  /// </summary>
  public class Folder : IListDetails
  {
    public string ID { get; set; } = "";
    public string Name { get; set; } = "";
    /// <summary>
    /// This stays empty for a top folder. The path walk in Inventory.Write stops when no listed
    /// folder has this ID.
    /// </summary>
    public string ParentFolderID { get; set; } = "";
    public string Details { get; set; } = "";
  }
}
