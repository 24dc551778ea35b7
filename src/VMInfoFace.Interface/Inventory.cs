using System;
using System.Collections.Generic;

using AppUtil;

using VMInfoFace.Data;

namespace VMInfoFace.Interface
{
    /// <summary>
    /// Get the VMware V-Center inventory
    /// </summary>
    public partial class Inventory
    {
        /// <summary>
        /// V-Center connection
        /// </summary>
        AppUtil.AppUtil vCenterUtil;

        /// <summary>
        /// In this constructor "pNetworkConfigurationFile" will read the networks and their bandwidths from a text file
        /// </summary>
        /// <param name="pServer">Server URL</param>
        /// <param name="pUser">Login User</param>
        /// <param name="pPassword">Login Password</param>
        /// <param name="pSummary">false - Summary do not set; true - Summary set</param>
        /// <param name="pStorageProfile">true - get the storage policies of the VM hard disks</param>
        /// <param name="pNetworkConfigurationFile">File for network speed</param>
        /// <seealso cref="VMInfoFace.Network.Configuration">Configuration constructor for more information about file</seealso>
        public Inventory(string pServer, string pUser, string pPassword, bool pSummary = true, bool pStorageProfile = false, string pNetworkConfigurationFile = "")
        {
            // An empty file name leaves NetworkConfiguration null. Any failure while reading the
            // file is rethrown as it is, and no vCenter connection is made.
            try
            {
                // A null file name throws here, because the default is an empty text and not null.
                if (pNetworkConfigurationFile.Length == 0)
                    NetworkConfiguration = null;
                else
                    NetworkConfiguration = new Network.Configuration(pNetworkConfigurationFile);

                Initialize(pServer, pUser, pPassword, pSummary, pStorageProfile);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// This constructor and "pNetworks" uses the configuration from pNetworks
        /// </summary>
        /// <param name="pServer">Server URL</param>
        /// <param name="pUser">Login User</param>
        /// <param name="pPassword">Login Password</param>
        /// <param name="pSummary">false - Summary do not set; true - Summary set</param>
        /// <param name="pStorageProfile">true - get the storage policies of the VM hard disks</param>
        /// <param name="pNetworks">Network settings</param>
        /// <seealso cref="VMInfoFace.Network.Configuration">Configuration constructor for more information about file</seealso>
        public Inventory(string pServer, string pUser, string pPassword, bool pSummary = true, bool pStorageProfile = false, List<Data.Network> pNetworks = null)
        {
            // A call that leaves out the last argument, or passes an untyped null, matches both
            // constructors. Pass a typed file name or list to pick one.
            try
            {
                // A null list means no network configuration, the same as an empty file name in
                // the other constructor.
                if (pNetworks == null)
                    NetworkConfiguration = null;
                else
                    NetworkConfiguration = new Network.Configuration(pNetworks);

                Initialize(pServer, pUser, pPassword, pSummary, pStorageProfile);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Initialize V-Center client
        /// </summary>
        /// <param name="pServer">Server URL</param>
        /// <param name="pUser">Login User</param>
        /// <param name="pPassword">Login Password</param>
        /// <param name="pSummary">false - Summary do not set; true - Summary set</param>
        /// <param name="pStorageProfile">true - get the storage policies of the VM hard disks</param>
        private void Initialize(string pServer, string pUser, string pPassword, bool pSummary = true, bool pStorageProfile = false)
        {
            try
            {
                // Keeps the URL exactly as the caller gave it, before the prefix and suffix are
                // added. The PowerCLI connection in WriteStoragePolicies uses this form.
                string server = pServer;
                string[] arguments;
                string appName = "VMInfoFaceInterface";

                // Verify and fix missing prefix and suffix
                pServer = Data.Helper.CheckServerURL(pServer);

                // Option names are each followed by their value, and the index comments mark where
                // each pair starts. "--disablesso" has no value, so there are 7 entries.
                arguments = new string[7]
                                    {
                                        // 0
                                        "--url", pServer,
                                        // 2
                                        "--username", pUser,
                                        // 4
                                        "--password", pPassword,
                                        // 6
                                        "--disablesso"
                                    };

                // The AppUtil session is open only for Write and is closed before the PowerCLI
                // storage policy session starts.
                vCenterUtil = AppUtil.AppUtil.initialize(appName, arguments);
                vCenterUtil.connect();

                Write(pSummary);

                vCenterUtil.disConnect();

                // Runs after Write because WriteStoragePolicies matches the policies against
                // Machines.
                if (pStorageProfile)
                    WriteStoragePolicies(server, pUser, pPassword);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Server it is necessary contain two strings. HTTPS:// and /SDK.
        /// Server it is insensitive case.
        /// If server do not contain the strings then it will put on them
        /// </summary>
        /// <param name="pServer">Server URL</param>
        /// <returns>Checked server URL</returns>
        private string CheckServerURL(string pServer)
        {
            try
            {
                string tmpServer = pServer.ToUpper();

                if (!tmpServer.StartsWith("HTTPS://"))
                {
                    pServer = "https://" + pServer;
                }
                if (!tmpServer.EndsWith("/SDK"))
                {
                    pServer = pServer + "/sdk";
                }

                return pServer;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Machines list
        /// </summary>
        public List<Machine> Machines { get; private set; }

        /// <summary>
        /// Datacenters list
        /// </summary>
        public List<Datacenter> Datacenters { get; private set; }

        /// <summary>
        /// Folders list
        /// </summary>
        public List<Folder> Folders { get; private set; }

        /// <summary>
        /// Storage policies of the VM hard disks, when they were asked for
        /// </summary>
        public List<StoragePolicy> StoragePolicies { get; private set; }

        /// <summary>
        /// Getting the storage policies by PowerCLI, each with the capacity of its hard disk
        /// </summary>
        /// <param name="pServer">Server as the caller gave it</param>
        /// <param name="pUser">Login User</param>
        /// <param name="pPassword">Login Password</param>
        private void WriteStoragePolicies(string pServer, string pUser, string pPassword)
        {
            // The shown GetStorePolicies returns an empty list on failure, never null, and leaves
            // the error text in Command.Result.
            StoragePolicies = Shell.Command.GetStorePolicies(pServer, pUser, pPassword);

            foreach (StoragePolicy policy in StoragePolicies)
            {
                // Matches machines by name, and the first machine with that name wins. An unknown
                // VM or disk leaves Capacity unset.
                Machine machine = Machines.Find(m => m.Name == policy.VMName);
                // The device key is compared as text against the policy's hard disk value.
                Device disk = machine?.Devices.Find(d => d.Key.ToString() == policy.VMHarddisk);
                if (disk != null)
                    policy.Capacity = disk.Capacity;
            }
        }




        /// <summary>
        /// Null when neither a configuration file nor a network list was given.
        /// </summary>
        public Network.Configuration NetworkConfiguration { get; private set; }
    }
}
