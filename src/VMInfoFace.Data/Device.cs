/*
 * Holds a device's key, label and summary. Devices whose label contains "Hard disk" get a capacity
 * read from the summary's digits; all others report -1.
 */
using System;
using System.Linq;

namespace VMInfoFace.Data
{
  public class Device
  {
    public Device()
    {
    }

    public Device(int pKey, string pLabel, string pSummary)
    {
      Key = pKey;
      Label = pLabel;
      Summary = pSummary;
    }
    public int  Key { get; set; }
    public string Label { get; set; }= "";
    public string Summary { get; set; } = "";

    public bool IsHardDisk
    {
      get
      {
        return Label.Contains("Hard disk");
      }
    }

    public Int64 Capacity
    {
      get
      {
        if (!(IsHardDisk))
          return -1;
        // Every digit is joined in order, so "40,960 KB" parses as 40960; a summary with no digits
        // makes Int64.Parse throw.
        return Helper.KBtoMB(Int64.Parse(string.Join
          ("",Summary.Where(c=>char.IsDigit(c)))));
      }
    }


  }
}
