// Stand-in for the Vim25Api types of VMware's vSphere SDK: only the types and members that
// VMInfoFace reads, as public properties. AppUtil.cs fills them from a server file.
namespace Vim25Api
{
    public class ManagedObjectReference
    {
        public string type { get; set; } = "";
        public string Value { get; set; } = "";
    }

    public class ObjectContent
    {
        public ManagedObjectReference obj { get; set; }
        public DynamicProperty[] propSet { get; set; }
    }

    public class DynamicProperty
    {
        public string name { get; set; } = "";
        public object val { get; set; }
    }

    public class VirtualMachineConfigInfo
    {
        public VirtualHardware hardware { get; set; }
    }

    public class VirtualHardware
    {
        public VirtualDevice[] device { get; set; }
    }

    public class VirtualDevice
    {
        public int key { get; set; }
        public Description deviceInfo { get; set; }
    }

    /// <summary>
    /// label and summary start as an empty string here, whereas the SDK's generated class leaves
    /// them null until they are set.
    /// </summary>
    public class Description
    {
        public string label { get; set; } = "";
        public string summary { get; set; } = "";
    }

    public class GuestInfo
    {
        public string hostName { get; set; }
        public string ipAddress { get; set; }
        public GuestNicInfo[] net { get; set; }
        public GuestScreenInfo screen { get; set; }
    }

    public class GuestNicInfo
    {
        public string network { get; set; }
        public NetIpConfigInfo ipConfig { get; set; }
    }

    public class NetIpConfigInfo
    {
        public NetIpConfigInfoIpAddress[] ipAddress { get; set; }
    }

    public class NetIpConfigInfoIpAddress
    {
        public string ipAddress { get; set; } = "";
    }

    public class GuestScreenInfo
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class VirtualMachineFileLayout
    {
        public VirtualMachineFileLayoutDiskLayout[] disk { get; set; }
    }

    public class VirtualMachineFileLayoutDiskLayout
    {
        public string[] diskFile { get; set; }
    }

    public class VirtualMachineFileLayoutEx
    {
        public VirtualMachineFileLayoutExFileInfo[] file { get; set; }
    }

    public class VirtualMachineFileLayoutExFileInfo
    {
        public string name { get; set; } = "";
        public string type { get; set; } = "";
        public long size { get; set; }
    }

    public class VirtualMachineSummary
    {
        public VirtualMachineConfigSummary config { get; set; }
        public VirtualMachineStorageSummary storage { get; set; }
    }

    public class VirtualMachineConfigSummary
    {
        public string guestFullName { get; set; }
        public int numCpu { get; set; }
        public int memorySizeMB { get; set; }
        public int numEthernetCards { get; set; }
    }

    public class VirtualMachineStorageSummary
    {
        public long committed { get; set; }
    }
}
