/*
 * Tests Command against the current process and the PowerCLI module under stubs/Modules, which
 * StandIns prepends to PSModulePath. Command keeps the text of its last call in the static Result.
 * Each test therefore checks Result right after the call, which only works because test
 * parallelization is turned off.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using VMInfoFace.Data;
using VMInfoFace.Shell;
using Xunit;

namespace VMInfoFace.Tests
{
    public class CommandTests
    {
        [Fact]
        public void GetProcess_ListsThisProcess()
        {
            Process self = Process.GetCurrentProcess();

            // GetProcess maps process id to process name, and Result holds one "id, name" line for
            // each process.
            Dictionary<int, string> processes = Command.GetProcess();

            Assert.Equal(self.ProcessName, processes[self.Id]);
            Assert.Contains(self.Id + ", " + self.ProcessName, Command.Result);
        }

        [Fact]
        public void GetModules_And_GetVersion_FindTheInstalledModule()
        {
            // Both the version and the module's display text come from the module found through
            // the PSModulePath that StandIns set.
            Assert.Equal(new[] { "VMware.PowerCLI (13.3.0)" }, Command.GetModules("VMware.PowerCLI"));
            Assert.Equal("13.3.0", Command.GetVersion("VMware.PowerCLI"));
        }

        [Fact]
        public void GetVersion_IsEmptyForAnUnknownModule()
        {
            // An unknown module gives an empty version rather than an exception, and Result
            // records that the script returned nothing.
            Assert.Equal("", Command.GetVersion("No.Such.Module"));
            Assert.Contains("Script result is null", Command.Result);
        }

        [Fact]
        public void GetStorePolicies_GivesAllPoliciesOrOneMachines_AndHidesThePassword()
        {
            List<StoragePolicy> all = Command.GetStorePolicies(StandIns.Server, StandIns.User, StandIns.Password);
            // Each ID is the machine name and the hard disk key, so all[1] is app01's second disk,
            // 2001.
            Assert.Equal(new[] { "app01/2000", "app01/2001", "db01/2000" }, all.Select(p => p.ID));
            Assert.Equal(("Hard disk 2", "Silver", "nonCompliant"), (all[1].Label, all[1].Value, all[1].Status));
            // The password is passed to the script, but it must never show up in the logged
            // Result.
            Assert.DoesNotContain(StandIns.Password, Command.Result);

            // The fifth argument limits the policies to one machine, and null is passed for the
            // fourth.
            List<StoragePolicy> db = Command.GetStorePolicies(StandIns.Server, StandIns.User, StandIns.Password, null, "db01");
            Assert.Equal(("db01", "2000", "Gold"), (db.Single().VMName, db.Single().VMHarddisk, db.Single().Value));
        }

        [Fact]
        public void GetStorePolicies_RefusedLogin_GivesNoPoliciesAndTheErrorWithoutThePassword()
        {
            // A refused login gives an empty list rather than an exception, leaving the server's
            // message in Result.
            List<StoragePolicy> policies = Command.GetStorePolicies(StandIns.Server, StandIns.User, "Wrong-Secret");

            Assert.Empty(policies);
            Assert.Contains("incorrect user name or password", Command.Result);
            Assert.DoesNotContain("Wrong-Secret", Command.Result);
        }
    }
}
