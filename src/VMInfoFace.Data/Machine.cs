/*
 * A virtual machine record that a list page shows by name, with its Details text displayed when it
 * is selected. The constructor sets only the ID; every other value is filled in afterwards.
 * StorageAdd turns a file's byte size into whole megabytes through Helper.GetMB before storing it,
 * so Storages always hold MB.
 */
using System;
using System.Collections.Generic;
using TORVIVANData.Helper.Interface;

namespace VMInfoFace.Data
{
  /// <summary>
  /// Virtual machine of the vCenter inventory
  /// </summary>
  public class Machine : IListDetails
  {
    public Machine(string pID)
    {
      ID = pID;
    }

    public string ID { get; set; } = "";
    public string Name { get; set; } = "";
    public string FolderID { get; set; } = "";
    public string Datacenter { get; set; } = "";
    public string Path { get; set; } = "";
    public string OS { get; set; } = "";
    public int CPU { get; set; }
    public int RAM { get; set; }
    public Int64 HD { get; set; }
    public bool GraphicsCard { get; set; }
    /// <summary>
    /// Starts as an empty Screen, so Width and Height read 0 with no null check when the guest
    /// reports no screen.
    /// </summary>
    public Screen Screen { get; set; } = new Screen();
    public string NetworkName { get; set; } = "";
    public int NetworkAdapter { get; set; }
    public int NetworkBandwidth { get; set; }
    public string HostName { get; set; } = "";
    public string IP { get; set; } = "";
    /// <summary>
    /// These lists start empty rather than null, so callers can add to them or enumerate them right
    /// away.
    /// </summary>
    public List<string> IPs { get; set; } = new List<string>();
    public List<string> Disks { get; set; } = new List<string>();
    public List<Storage> Storages { get; set; } = new List<Storage>();
    public List<Device> Devices { get; set; } = new List<Device>();
    public string Details { get; set; } = "";

    /// <summary>
    /// Adds a storage file of the machine
    /// </summary>
    /// <param name="pName">File name</param>
    /// <param name="pSize">File size in bytes</param>
    public void StorageAdd(string pName, Int64 pSize)
    {
      // GetMB divides by 1024 twice with integer division, dropping any remainder: 42,949,672,960
      // bytes gives 40960 MB, and any file under 1,048,576 bytes gives 0.
      Storages.Add(new Storage(pName, Helper.GetMB(pSize)));
    }
  }
}
