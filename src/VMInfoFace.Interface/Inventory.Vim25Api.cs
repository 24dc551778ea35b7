/*
 * Reads virtual machines, datacenters and folders from a connected vCenter in one recursive
 * property query and turns them into Machine, Datacenter and Folder records. GetTypeInfo names the
 * object types and properties to fetch; Write maps the properties it knows to record fields,
 * optionally keeps a text dump made by Helper.GetProperties, and stores each record in the
 * Machines, Datacenters or Folders list. Only after all objects are stored does Write link each
 * machine to its folder path and datacenter, searching those lists through GetFolder and
 * GetDatacenter.
 */
using System;
using System.Collections.Generic;

using VMInfoFace.Data;
 
namespace VMInfoFace.Interface
{
    /// <summary>
    /// Reading of the inventory through the vSphere Web Services API (Vim25Api)
    /// </summary>
    public partial class Inventory
    {
        /// <summary>
        /// Get types what it necessary get from API
        /// Ke Keys uses for identification if it contains a searched Folder (for example: VM or DC)
        /// The index 0 contains name of Folder identification keys
        /// other things are keys the list keys for searching
        /// </summary>
        /// <returns>String array with keys for typeInfoArray</returns>
        private string[][] GetTypeInfo()
        {
            // Virtual Machine
            string[] typeInfoArray = {
                                    "VirtualMachine",
                                    "alarmActionsEnabled",
                                    "configIssue",
                                    "configStatus",
                                    "customValue",
                                    "declaredAlarmState",
                                    "disabledMethod",
                                    "effectiveRole",
                                    "name",
                                    "overallStatus",
                                    "parent",
                                    "permission",
                                    "recentTask",
                                    "tag",
                                    "triggeredAlarmState",
                                    "availableField",
                                    "value",
                                    "capability",
                                    "config",
                                    "datastore",
                                    "environmentBrowser",
                                    "guest",
                                    "guestHeartbeatStatus",
                                    "layout",
                                    "layoutEx",
                                    "network",
                                    "parentVApp",
                                    "resourceConfig",
                                    "resourcePool",
                                    "rootSnapshot",
                                    "runtime",
                                    "snapshot",
                                    "storage",
                                    "summary"
                    };

            // Datacenter
            string[] typeInfoArrayDC = {
                                    "Datacenter",
                                    "alarmActionsEnabled",
                                    "configIssue",
                                    "configStatus",
                                    "customValue",
                                    "declaredAlarmState",
                                    "disabledMethod",
                                    "effectiveRole",
                                    "name",
                                    "overallStatus",
                                    "parent",
                                    "permission",
                                    "recentTask",
                                    "tag",
                                    "triggeredAlarmState",
                                    "configuration",
                                    "datastore",
                                    "datastoreFolder",
                                    "hostFolder",
                                    "network",
                                    "networkFolder",
                                    "vmFolder"
                    };

            // Folder
            string[] typeInfoArrayFolder = {
                                    "Folder",
                                    "alarmActionsEnabled",
                                    "configIssue",
                                    "configStatus",
                                    "customValue",
                                    "declaredAlarmState",
                                    "disabledMethod",
                                    "effectiveRole",
                                    "name",
                                    "overallStatus",
                                    "parent",
                                    "permission",
                                    "recentTask",
                                    "tag",
                                    "triggeredAlarmState",
                                    "availableField",
                                    "value",
                                    "childEntity",
                                    "childType"
                    };

            // Each inner array holds a type name at index 0 followed by its property names; Write
            // dispatches on the returned object type, so a property added here fills a record
            // field only if Write has a case for it, otherwise it appears only in the summary
            // text.
            return new[]{ typeInfoArray, typeInfoArrayDC, typeInfoArrayFolder };
        }

        /// <summary>
        /// Getting the inventory and write it to the Machines, Datacenters and Folders
        /// </summary>
        /// <param name="pSummary">false - Summary do not set; true - Summary set</param>
        private void Write(bool pSummary)
        {
            try
            {
                // New lists on every call, so calling Write again replaces earlier results instead
                // of adding to them.
                Machines = new List<Machine>();
                Datacenters = new List<Datacenter>();
                Folders = new List<Folder>();

                AppUtil.ServiceUtil service = vCenterUtil.getServiceUtil();
                // Needs vCenterUtil connected, which Initialize does before calling Write; the
                // lists from GetTypeInfo decide which types and properties come back in instance.
                Vim25Api.ObjectContent[] instance = service.GetContentsRecursively(null, null, GetTypeInfo(), true);

                Vim25Api.ManagedObjectReference objectReference = null;
                Vim25Api.DynamicProperty[] propertyArray = null;
                Vim25Api.DynamicProperty property = null;

                // One pass per returned object; iObject only seeds the Machine constructor, and ID
                // is overwritten with the reference value once a VirtualMachine property is
                // mapped.
                for (int iObject = 0; iObject < instance.Length; iObject++)
                {
                    // obj is the object's reference and propSet holds the properties returned for
                    // it.
                    objectReference = instance[iObject].obj;
                    propertyArray = instance[iObject].propSet;

                    // All three records are created for every object, but the switch after the
                    // property loop stores only the one matching objectReference.type.
                    Machine vm = new Machine(iObject.ToString());
                    Datacenter dc = new Datacenter();
                    Folder folder = new Folder();

                    System.Text.StringBuilder text = new System.Text.StringBuilder();
                    text.AppendLine("  Object Type:          " + objectReference.type);
                    text.AppendLine("  Reference Value:      " + objectReference.Value);
                    // These header lines start every object's text; property lines follow only
                    // when pSummary is true, and the text is kept only in that case.
                    text.AppendLine("  Refreence Object:     " + objectReference.GetType().ToString());

                    // An object with no property set is still stored below, with its header text
                    // and default field values.
                    if (propertyArray != null)
                        for (int iProperty = 0; iProperty < propertyArray.Length; iProperty++)
                        {
                            property = propertyArray[iProperty];

                            // The dump covers every returned property, including those that no
                            // case below maps.
                            if (pSummary)
                                text.GetProperties(property);

                            switch (objectReference.type)
                            {
                                case "VirtualMachine": // **** Virtual Machine Section **** //
                                    // Set again on each property of the same object, always to the
                                    // same value.
                                    vm.ID = objectReference.Value;

                                    switch (property.name)
                                    {
                                        case "name":
                                            vm.Name = property.val.ToString();
                                            break;

                                        case "parent":
                                            // parent is a reference object whose Value is read by
                                            // reflection; GetValue turns a null into an empty
                                            // FolderID, which the path step below skips.
                                            vm.FolderID = GetValue(property.val.GetType().GetProperty("Value").GetValue(property.val, null));
                                            break;

                                        case "config":
                                            Vim25Api.VirtualHardware hardware = (Vim25Api.VirtualHardware)GetObject(property.val, "hardware");
                                            // continue inside this switch moves on to the next
                                            // property of the same object, skipping the rest of
                                            // this case; the object itself is still stored.
                                            if (hardware == null)
                                                continue;

                                            Vim25Api.VirtualDevice[] device = (Vim25Api.VirtualDevice[])GetObject(hardware, "device");
                                            if (device == null)
                                                continue;

                                            // Every device is recorded with its key, label and
                                            // summary; WriteStoragePolicies later matches disks by
                                            // the key's text.
                                            foreach (Vim25Api.VirtualDevice item in device)
                                                vm.Devices.Add(new Device(item.key, item.deviceInfo.label, item.deviceInfo.summary));

                                            // Stops at the first device whose summary contains
                                            // NVIDIA; a device with a null summary throws, which
                                            // is noted in the text, and the scan goes on with the
                                            // next device.
                                            for (int counter = 0; counter < device.Length; counter++)
                                            {
                                                try
                                                {
                                                    if (device[counter].deviceInfo.summary.Contains("NVIDIA"))
                                                    {
                                                        vm.GraphicsCard = true;
                                                        break;
                                                    }
                                                }
                                                catch (Exception e)
                                                {
                                                    text.AppendLine("#Exception by set property Machine.GraphicsCard: " + e.Message);
                                                }
                                            }
                                            break;

                                        case "guest":
                                            // Host name and IP come from the guest properties
                                            // through reflection, with null read as an empty
                                            // string.
                                            vm.HostName = GetValue(property.val.GetType().GetProperty("hostName").GetValue(property.val, null));
                                            vm.IP = GetValue(property.val.GetType().GetProperty("ipAddress").GetValue(property.val, null));
                                            Vim25Api.GuestNicInfo[] nics = (Vim25Api.GuestNicInfo[])GetObject(property.val, "net");
                                            if ((nics != null) && (nics.Length > 0) && (nics[0] != null) && (nics[0].network != null))
                                            {
                                                // Only the first NIC is used; when its network text
                                                // has a space the second word is kept, e.g. "VM
                                                // Network" gives "Network", while "LAN" stays "LAN".
                                                var networkWords = nics[0].network.ToString().Split(' ');
                                                if (networkWords.Length > 1)
                                                    vm.NetworkName = networkWords[1];
                                                else
                                                    vm.NetworkName = nics[0].network.ToString();

                                                if (NetworkConfiguration != null)
                                                {
                                                    // Bandwidth is looked up only when a constructor set
                                                    // a network configuration; otherwise
                                                    // NetworkBandwidth keeps its default.
                                                    vm.NetworkBandwidth = NetworkConfiguration.GetBandwidth(vm.NetworkName);
                                                }

                                                if (nics[0].ipConfig != null)
                                                {
                                                    Vim25Api.NetIpConfigInfo ips = nics[0].ipConfig;
                                                    if (ips.ipAddress != null)
                                                    {
                                                        // All addresses of the first NIC's IP configuration
                                                        // are added in the order the API returns them.
                                                        foreach (Vim25Api.NetIpConfigInfoIpAddress ip in ips.ipAddress)
                                                        {
                                                            vm.IPs.Add(ip.ipAddress.ToString());
                                                        }
                                                    }
                                                }
                                            }

                                            Vim25Api.GuestScreenInfo guestScreen = (Vim25Api.GuestScreenInfo)GetObject(property.val, "screen");
                                            // Without screen info the dimensions stay unset;
                                            // continue skips to the next property.
                                            if (guestScreen == null)
                                                continue;

                                            vm.Screen.Width = guestScreen.width;
                                            vm.Screen.Height = guestScreen.height;
                                            break;

                                        case "layout":
                                            // Each disk's file names are joined without a
                                            // separator into one Disks entry, e.g. files a.vmdk
                                            // and b.vmdk give "a.vmdkb.vmdk".
                                            Vim25Api.VirtualMachineFileLayoutDiskLayout[] disk = (Vim25Api.VirtualMachineFileLayoutDiskLayout[])property.val.GetType().GetProperty("disk").GetValue(property.val, null);
                                            if (disk == null)
                                                continue;

                                            string names;

                                            foreach (Vim25Api.VirtualMachineFileLayoutDiskLayout item in disk)
                                            {
                                                names = "";
                                                foreach (string diskFile in item.diskFile)
                                                {
                                                    names = names + diskFile;
                                                }
                                                vm.Disks.Add(names);
                                            }
                                            break;

                                        case "layoutEx":
                                            Vim25Api.VirtualMachineFileLayoutExFileInfo[] files = (Vim25Api.VirtualMachineFileLayoutExFileInfo[])GetObject(property.val, "file");
                                            if (files == null)
                                                continue;

                                            foreach (Vim25Api.VirtualMachineFileLayoutExFileInfo file in files)
                                            {
                                                // Only files of type diskDescriptor or diskExtent
                                                // are passed with name and size to StorageAdd; every
                                                // other type is ignored.
                                                switch (file.type)
                                                {
                                                    case "diskDescriptor":
                                                    case "diskExtent":
                                                        vm.StorageAdd(file.name, file.size);
                                                        break;
                                                    default:
                                                        // do not care of other types
                                                        break;
                                                }
                                            }

                                            break;

                                        case "summary":
                                            // summary.config and summary.storage are read by
                                            // reflection; counts pass through GetValue as text
                                            // before Convert, so a null count becomes an empty
                                            // string that Convert.ToInt32 cannot parse, and that
                                            // exception is rethrown out of Write.
                                            object config = property.val.GetType().GetProperty("config").GetValue(property.val, null);
                                            vm.OS = GetValue(config.GetType().GetProperty("guestFullName").GetValue(config, null));
                                            vm.CPU = Convert.ToInt32(GetValue(config.GetType().GetProperty("numCpu").GetValue(config, null)));
                                            vm.RAM = Convert.ToInt32(GetValue(config.GetType().GetProperty("memorySizeMB").GetValue(config, null)));
                                            vm.NetworkAdapter = Convert.ToInt32(GetValue(config.GetType().GetProperty("numEthernetCards").GetValue(config, null)));

                                            object storage = property.val.GetType().GetProperty("storage").GetValue(property.val, null);
                                            Int64 committedStorage = Convert.ToInt64(GetValue(storage.GetType().GetProperty("committed").GetValue(storage, null)));
                                            // The committed storage value goes through
                                            // Data.Helper.GetMB before it is stored in HD.
                                            vm.HD = Data.Helper.GetMB(committedStorage);
                                            break;

                                        default:
                                            break;
                                    }
                                    break;
                                // **** Virtual Machine Section END ****

                                case "Datacenter": // *** Datacenter Section *** //
                                    dc.ID = objectReference.Value;

                                    switch (property.name)
                                    {
                                        case "name":
                                            dc.Name = property.val.ToString();
                                            break;

                                        case "vmFolder":
                                            // vmFolder links a datacenter to its VM folder;
                                            // GetDatacenter matches on this ID while walking a
                                            // machine's folders.
                                            Vim25Api.ManagedObjectReference val = (Vim25Api.ManagedObjectReference)property.val;
                                            if (val == null)
                                                continue;

                                            dc.VMFolderID = val.Value.ToString();
                                            break;

                                        default:
                                            break;
                                    }
                                    break;
                                // *** Datacenter Section *** //

                                case "Folder": // **** Folder Section **** //
                                    folder.ID = objectReference.Value;

                                    switch (property.name)
                                    {
                                        case "name":
                                            folder.Name = property.val.ToString();
                                            break;

                                        case "parent":
                                            // The parent ID is what the path walk below follows
                                            // upward; a null parent gives an empty ID.
                                            folder.ParentFolderID = GetValue(property.val.GetType().GetProperty("Value").GetValue(property.val, null));
                                            break;

                                        default:
                                            break;
                                    }
                                    break;
                                // **** Folder Section END ****

                                default:
                                    break;
                            }
                        }

                    // Objects of any other type are dropped; Details is filled only when a summary
                    // was asked for.
                    switch (objectReference.type)
                    {
                        case "VirtualMachine":
                            if (pSummary)
                            {
                                vm.Details = text.ToString();
                            }
                            Machines.Add(vm);
                            break;

                        case "Datacenter":
                            if (pSummary)
                            {
                                dc.Details = text.ToString();
                            }
                            Datacenters.Add(dc);
                            break;

                        case "Folder":
                            if (pSummary)
                            {
                                folder.Details = text.ToString();
                            }
                            Folders.Add(folder);
                            break;

                        default:
                            break;
                    }
                }

                if (Machines != null && Folders != null)
                {
                    Datacenter datacenter;
                    string folderPath = "";
                    // The walk starts at the machine's parent folder and follows ParentFolderID
                    // until no stored folder has that ID; names join child first with "/", and
                    // each folder that is some datacenter's VMFolderID sets machine.Datacenter,
                    // the last match winning. Example: folder Web with parent vm, whose parent is
                    // not a stored folder, gives "Web/vm/", the trailing slash coming from the
                    // final step, and Datacenter is set when vm is visited.
                    foreach (Machine machine in Machines)
                    {
                        folderPath = "";
                        try
                        {
                            // An empty FolderID leaves the path empty.
                            if (machine.FolderID.Length > 0)
                            {
                                // When the parent ID matches no stored folder, folder is null and
                                // reading its Name throws; the catch below records that message as
                                // the path.
                                Folder folder = GetFolder(machine.FolderID);

                                folderPath = folder.Name; // It is the real machines parent

                                while(folder != null)
                                {
                                    datacenter = GetDatacenter(folder.ID);
                                    if (datacenter != null)
                                    {
                                        machine.Datacenter = datacenter.Name;
                                    }

                                    folder = GetFolder(folder.ParentFolderID);

                                    if (folderPath.Length > 0)
                                        folderPath += "/";

                                    folderPath += (folder == null ? "" : folder.Name);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // The error text is appended to the part of the path built so far, and
                            // the next machine is handled normally.
                            folderPath = folderPath + "#Exception: " + e.Message;
                        }

                        // Path is assigned for every machine, empty when it has no folder.
                        machine.Path = folderPath;
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            
        }

        /// <summary>
        /// Get the Datacenter by "pFolderID"
        /// </summary>
        /// <param name="pFolderID">Folder ID</param>
        /// <returns>Datacenter or null</returns>
        private Datacenter GetDatacenter(string pFolderID)
        {
            // Matches the folder ID against each datacenter's VMFolderID, not its own ID; returns
            // the first match in list order, or null when none matches or the list is unset.
            if (Datacenters != null)
            {
                foreach (Datacenter datacenter in Datacenters)
                {
                    if (pFolderID == datacenter.VMFolderID)
                        return datacenter;
                }
            }

            return null;
        }

        /// <summary>
        /// Get the folder by "pFolderID"
        /// </summary>
        /// <param name="pFolderID">Folder ID</param>
        /// <returns>Folder or null</returns>
        private Folder GetFolder(string pFolderID)
        {
            // Linear search by ID returning the first match, or null; an empty or null ID finds
            // nothing unless a stored folder has that ID.
            if (Folders != null)
            {
                foreach (Folder folder in Folders)
                {
                    if (pFolderID == folder.ID)
                        return folder;
                }
            }

            return null;
        }

        /// <summary>
        /// Null becomes an empty string so callers can test Length or store the text without a null
        /// check.
        /// </summary>
        private string GetValue(object pValue)
        {
            if (pValue == null)
                return "";

            return pValue.ToString();
        }

        /// <summary>
        /// Reads the named public property by reflection and may return null, which callers check;
        /// a property name the type lacks or a null pObject throws instead.
        /// </summary>
        private object GetObject(object pObject, string pObjectName)
        {
            return pObject.GetType().GetProperty(pObjectName).GetValue(pObject, null);
        }
    }
}
