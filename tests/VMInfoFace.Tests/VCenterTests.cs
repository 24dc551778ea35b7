/*
 * Tests VCenter against the JSON server file that StandIns points VCENTER_STUB_DIR at. VCenter
 * keeps the results of its last GetMachines call in the static Machines, Datacenters, Folders and
 * StoragePolicies. The tests read these after each call, which depends on tests running one at a
 * time. The two booleans passed to GetMachines control whether Details texts and storage policies
 * are gathered, and the last argument gives the networks as a file or as a list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VMInfoFace.Data;
using Xunit;

namespace VMInfoFace.Tests
{
    public class VCenterTests
    {
        [Fact]
        public void ConnectTest_ReturnsForGoodCredentials_WithOrWithoutTheURLsParts()
        {
            VCenter.ConnectTest(StandIns.Server, StandIns.User, StandIns.Password);
            VCenter.ConnectTest("HTTPS://" + StandIns.Server + "/SDK", StandIns.User, StandIns.Password);
        }

        [Fact]
        public void ConnectTest_ThrowsForAWrongPasswordOrAnUnknownServer()
        {
            // ThrowsAny is used because a wrong password and an unknown host each raise a plain
            // Exception.
            Assert.ThrowsAny<Exception>(() => VCenter.ConnectTest(StandIns.Server, StandIns.User, "wrong"));
            Assert.ThrowsAny<Exception>(() => VCenter.ConnectTest("unknown.example.local", StandIns.User, StandIns.Password));
        }

        [Fact]
        public void GetMachines_WithANetworkFile_ReadsTheMachinesAndFillsTheLists()
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, new[] { "VLAN100,1000", "VLAN200,10000" });

            // The first flag true fills the Details texts, and the second flag false leaves
            // StoragePolicies null.
            List<Machine> machines = VCenter.GetMachines(StandIns.Server, StandIns.User, StandIns.Password, true, false, file);
            File.Delete(file);

            Machine app = machines.Single(m => m.Name == "app01");
            Assert.Equal("vm-101", app.ID);
            Assert.Equal("DC-Stockholm", app.Datacenter);
            Assert.Equal("Servers/vm/", app.Path);
            Assert.Equal("Microsoft Windows Server 2022 (64-bit)", app.OS);
            // 143360 MB is the sum of the four Storages capacities asserted below: 0 + 40960 + 0 +
            // 102400.
            Assert.Equal((4, 16384, 143360L, 1), (app.CPU, app.RAM, app.HD, app.NetworkAdapter));
            // VLAN100's bandwidth of 1000 comes from the network file written above.
            Assert.Equal(("VLAN100", 1000), (app.NetworkName, app.NetworkBandwidth));
            Assert.Equal(("app01.example.local", "192.0.2.11"), (app.HostName, app.IP));
            Assert.Equal(new[] { "192.0.2.11", "fe80::250:56ff:fe01:101" }, app.IPs);
            Assert.Equal((1920, 1080), (app.Screen.Width, app.Screen.Height));
            Assert.True(app.GraphicsCard);
            Assert.Equal(new[] { "[datastore1] app01/app01.vmdk", "[datastore1] app01/app01_1.vmdk" }, app.Disks);
            // Two of the files are under 1 MB, so GetMB's integer division gives them 0.
            Assert.Equal(new[] { 0L, 40960L, 0L, 102400L }, app.Storages.Select(s => s.Capacity));
            Assert.Contains("guest.screen.width", app.Details);

            Machine db = machines.Single(m => m.Name == "db01");
            Assert.Equal(("vm/", 10000), (db.Path, db.NetworkBandwidth));
            Assert.False(db.GraphicsCard);

            // The returned list is the same instance that VCenter keeps, not a copy.
            Assert.Same(machines, VCenter.Machines);
            Assert.Equal("group-v3", VCenter.Datacenters.Single().VMFolderID);
            Assert.Equal(new[] { "vm", "Servers" }, VCenter.Folders.Select(f => f.Name));
            Assert.Null(VCenter.StoragePolicies);
        }

        [Fact]
        public void GetMachines_WithANetworkList_TakesTheBandwidthsFromIt_AndNoDetailsWithoutSummary()
        {
            List<Data.Network> networks = new List<Data.Network>() { new Data.Network() { Name = "VLAN200", Bandwidth = 25000 } };

            List<Machine> machines = VCenter.GetMachines(StandIns.Server, StandIns.User, StandIns.Password, false, false, networks);

            Assert.Equal(25000, machines.Single(m => m.Name == "db01").NetworkBandwidth);
            // app01's network is not in the list, so GetBandwidth gives 0.
            Assert.Equal(0, machines.Single(m => m.Name == "app01").NetworkBandwidth);
            // With the first flag false, neither the machines nor the folders get a Details text.
            Assert.All(machines, m => Assert.Equal("", m.Details));
            Assert.All(VCenter.Folders, f => Assert.Equal("", f.Details));
        }

        [Fact]
        public void GetMachines_WithStorageProfile_GivesEachPolicyTheCapacityOfItsDisk()
        {
            VCenter.GetMachines(StandIns.Server, StandIns.User, StandIns.Password, false, true, "");

            // Each policy takes the capacity of the hard disk its key names: db01's disk 2000 has
            // 81920 MB, while app01's disk 2000 has 40960 MB.
            Assert.Equal(new[] { ("app01", "2000", 40960L), ("app01", "2001", 102400L), ("db01", "2000", 81920L) },
                         VCenter.StoragePolicies.Select(p => (p.VMName, p.VMHarddisk, p.Capacity)));
            Assert.Equal("Silver", VCenter.StoragePolicies[1].Value);
        }
    }
}
