using System.Collections.Generic;
using System.IO;

namespace VMInfoFace.Network
{
  /// <summary>
  /// Networks and their bandwidths, from a comma-separated text file or a list
  /// </summary>
  public class Configuration
  {
    /// <summary>
    /// Reads the networks from a text file, a line for each network: name,bandwidth
    /// </summary>
    /// <param name="pFileName">Network configuration file</param>
    public Configuration(string pFileName)
    {
      Networks = new List<Data.Network>();

      // The whole file is read at once, and a missing file throws.
      foreach (string line in File.ReadAllLines(pFileName))
      {
        if (line.Trim().Length == 0)
          continue;

        // A line without a comma throws, and columns after the second are ignored. For example
        // "LAN, 1000" gives the name "LAN" and bandwidth 1000.
        string[] values = line.Split(',');
        Networks.Add(new Data.Network() { Name = values[0].Trim(), Bandwidth = int.Parse(values[1]) });
      }
    }

    /// <summary>
    /// Uses the networks of a list
    /// </summary>
    /// <param name="pNetworks">Networks</param>
    public Configuration(List<Data.Network> pNetworks)
    {
      // The caller's list is kept, not copied, so later changes to it show here.
      Networks = pNetworks;
    }

    public List<Data.Network> Networks { get; private set; }

    /// <summary>
    /// Bandwidth of a network
    /// </summary>
    /// <param name="pName">Network name</param>
    /// <returns>Bandwidth, 0 for a network that is not listed</returns>
    public int GetBandwidth(string pName)
    {
      // The match is exact and case-sensitive. With duplicate names the first entry wins.
      Data.Network network = Networks.Find(n => n.Name == pName);

      return network == null ? 0 : network.Bandwidth;
    }
  }
}
