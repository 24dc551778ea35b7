/*
 * Holds one storage policy check result and formats it as a multi-line text block through Details.
 * The constructor splits the ID into VM name and hard-disk parts, while Capacity is assigned
 * separately from outside.
 */
using TORVIVANData.Helper.Interface;
using System;

namespace VMInfoFace.Data
{
  public class StoragePolicy:IListDetails
  {

    public string ID { get; set; } = "";
    public string Name { get; set; } = "";
    public string Label { get; set; } = "";
    public string Value { get; set; } = "";
    public string Status { get; set; } = "";
    public string TimeOfCheck { get; set; } = "";
    public string VMName { get; private set; } = "";
    public string VMHarddisk { get; private set; } = "";

    public StoragePolicy()
    {
    }

    public StoragePolicy(string pID, string pName, string pValue, string pStatus, string pTimeOfCheck)
    {
      ID = pID;
      Name = pID;
      Label = pName;
      Value = pValue;
      Status = pStatus;
      TimeOfCheck = pTimeOfCheck;

      // An ID like "vm01/2" gives VMName "vm01" and VMHarddisk "2". Without a slash the disk
      // defaults to "0", and segments after the second are ignored.
      var idParts = pID.Split('/');
      VMName = idParts[0];
      if (idParts.Length == 1)
      {
        VMHarddisk = "0";
      }
      else
      {
        VMHarddisk = idParts[1];
      }
    }

    public string Details {
      get
      {
        string text = "";
        text += "ID:             " + ID + Environment.NewLine;
        text += "Label:          " + Label + Environment.NewLine;
        text += "Value:          " + Value + Environment.NewLine;
        text += "Status:         " + Status + Environment.NewLine;
        text += "TimeOfCheck:    " + TimeOfCheck + Environment.NewLine;
        text += "VMName:         " + VMName + Environment.NewLine;
        text += "VMHarddisk:     " + VMHarddisk + Environment.NewLine;
        // Capacity is never derived here, so it prints 0 until a caller assigns it.
        text += "Capacity in MB: " + Capacity + Environment.NewLine;

        return text;
      }
      // Assigned values are discarded, so Details is always rebuilt from the current properties.
      set{ } }
    public Int64 Capacity { get; set; }

  }
}
