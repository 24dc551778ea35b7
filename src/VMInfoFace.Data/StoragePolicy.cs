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

      var _IDsplit = pID.Split('/');
      VMName = _IDsplit[0];
      if (_IDsplit.Length == 1)
      {
        VMHarddisk = "0";
      }
      else
      {
        VMHarddisk = _IDsplit[1];
      }
    }

    public string Details {
      get
      {
        string _txt = "";
        _txt += "ID:             " + ID + Environment.NewLine;
        _txt += "Label:          " + Label + Environment.NewLine;
        _txt += "Value:          " + Value + Environment.NewLine;
        _txt += "Status:         " + Status + Environment.NewLine;
        _txt += "TimeOfCheck:    " + TimeOfCheck + Environment.NewLine;
        _txt += "VMName:         " + VMName + Environment.NewLine;
        _txt += "VMHarddisk:     " + VMHarddisk + Environment.NewLine;
        _txt += "Capacity in MB: " + Capacity + Environment.NewLine;

        return _txt;
      }
      set{ } }
    public Int64 Capacity { get; set; }

  }
}
