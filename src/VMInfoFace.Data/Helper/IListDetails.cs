namespace TORVIVANData.Helper.Interface
{
  /// <summary>
  /// Item of a list that shows a details text of the selected item
  /// </summary>
  public interface IListDetails
  {
    /// <summary>
    /// Multi-line text shown for the selected item. An implementer may compute it and ignore the
    /// setter.
    /// </summary>
    string Details { get; set; }
  }
}
