using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// VCenter and Command keep their results in static properties: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VMInfoFace.Tests
{
    /// <summary>
    /// Points the vCenter and PowerCLI stand-ins of stubs/ at their server files and module
    /// </summary>
    internal static class StandIns
    {
        public const string Server = "vcenter.example.local";
        public const string User = "administrator@vsphere.local";
        public const string Password = "VMware1!";

        /// <summary>
        /// A module initializer runs before any test, so the variables are in place before the
        /// first vCenter or PowerShell call.
        /// </summary>
        [ModuleInitializer]
        internal static void Initialize()
        {
            // Five levels up from bin/<configuration>/<framework> under the test project is the
            // repository root.
            string stubs = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "..", "stubs"));
            Environment.SetEnvironmentVariable("VCENTER_STUB_DIR", Path.Combine(stubs, "vcenter"));
            // Put first, so modules under stubs are found before any installed copy of the same
            // name.
            Environment.SetEnvironmentVariable("PSModulePath", Path.Combine(stubs, "Modules") + Path.PathSeparator + Environment.GetEnvironmentVariable("PSModulePath"));
        }
    }
}
