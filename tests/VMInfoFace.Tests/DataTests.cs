/*
 * Tests the network file parsing and bandwidth lookup of Network.Configuration, and the round trip
 * of Convert's password encryption.
 */
using System.IO;
using Xunit;
using TORVIVANData.Helper;

namespace VMInfoFace.Tests
{
    public class DataTests
    {
        [Fact]
        public void NetworkConfiguration_ReadsNameAndBandwidthOfEachLine()
        {
            string file = Path.GetTempFileName();
            // The blank line is skipped, and " 10000" still parses because int.Parse allows
            // surrounding whitespace.
            File.WriteAllLines(file, new[] { "VLAN100,1000", "", "VLAN200, 10000" });

            Network.Configuration configuration = new Network.Configuration(file);

            Assert.Equal(new[] { "VLAN100", "VLAN200" }, configuration.Networks.ConvertAll(n => n.Name));
            Assert.Equal(1000, configuration.GetBandwidth("VLAN100"));
            Assert.Equal(10000, configuration.GetBandwidth("VLAN200"));
            // A network that is not listed gives 0 rather than throwing.
            Assert.Equal(0, configuration.GetBandwidth("VLAN300"));
            File.Delete(file);
        }

        [Fact]
        public void NetworkConfiguration_ThrowsForAMissingFile()
        {
            Assert.Throws<FileNotFoundException>(() => new Network.Configuration(Path.Combine(Path.GetTempPath(), "no-such-network.cfg")));
        }

        [Fact]
        public void SavedPassword_DecryptsToWhatWasEncrypted()
        {
            // Encrypt prepends a random IV and uses the key file in local application data, which
            // it creates on first use.
            string encrypted = Convert.Encrypt("VMware1!");

            Assert.NotEqual("VMware1!", encrypted);
            Assert.Equal("VMware1!", Convert.Decrypt(encrypted));
            // An empty text maps to "" both ways, without touching the key.
            Assert.Equal("", Convert.Decrypt(Convert.Encrypt("")));
        }
    }
}
