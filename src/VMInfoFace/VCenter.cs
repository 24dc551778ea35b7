using System;
using VMInfoFace.Data;
using VMInfoFace.Interface;
using System.Collections.Generic;

namespace VMInfoFace
{
    /// <summary>
    /// Klass som skapar en datakälla med vcenterservern som datakälla
    /// </summary>
    public static class VCenter
    {
        /// <summary>
        /// Metod som testar upkopplingen till en vCenter server
        /// </summary>
        /// <param name="pServer">Adress till vCenter</param>
        /// <param name="pUser">Användarnamn</param>
        /// <param name="pPassword">Lösenord</param>
        public static void ConnectTest(string pServer, string pUser, string pPassword)
        {
            try
            {
                // The @ only marks an identifier and changes nothing. Any failed login comes out
                // of this method as an exception.
                Connect.Login(@Helper.CheckServerURL(pServer), pUser, pPassword);
            }
            catch (System.Exception e)
            {
                //skicka vidare till den anropnade metoden att det blev fel och logga i klient applikationen
                throw e;
            }
        }
        /// <summary>
        /// Egenskap med lista virtuella maskiner
        /// </summary>
        public static List<Machine> Machines { get; private set; }
        /// <summary>
        /// Egenskap med datacenter i vCenter
        /// </summary>
        public static List<Datacenter> Datacenters { get; private set; }
        /// <summary>
        /// Egenskap med mappar i data centret
        /// </summary>
        public static List<Folder> Folders { get; private set; }
        /// <summary>
        /// Egenskap med storage policys i vCenter
        /// </summary>
        public static List<StoragePolicy> StoragePolicies { get; private set; }
        /// <summary>
        /// Metod som skapar ett inventariesystem mot en vCenter server och hämtar nätverkskonfigurationen som en kommaseparerad text fil
        /// </summary>
        /// <param name="pServer">Adress till vCenter</param>
        /// <param name="pUserName">Användarnamn</param>
        /// <param name="pPassword">Lösenord</param>
        /// <param name="pSummary">Visa VMWare Tools information</param>
        /// <param name="pStorageProfile">Visa storage profile</param>
        /// <param name="pNetworkConfigurationFile">Sökväg till fil med nätverkskonfiguration</param>
        /// <returns>Returnerar en lista med virtuell maskiner</returns>
        public static List<Machine> GetMachines(string pServer, string pUserName,string pPassword, bool pSummary, bool pStorageProfile, string pNetworkConfigurationFile = "")
        {
            // Calling with only five arguments, or with null as the sixth, fits both overloads and
            // does not compile; pass "" or a typed list.
            try
            {
                // If the inventory cannot be built, SetLists never runs, so the static lists still
                // hold the result of the last call that succeeded.
                Inventory inventory = new Inventory(pServer, pUserName, pPassword, pSummary, pStorageProfile, pNetworkConfigurationFile);
                // All four lists are replaced from one inventory, so they always describe the same
                // read. Because they are static, each call overwrites those of the one before.
                SetLists(inventory);
                //lämna tillbaka datan från ett uppkopplad vCenter
                return inventory.Machines;
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Metod som skapar ett inventariesystem mot en vCenter server och hämtar nätverkskonfigurationen som en lista med nätverksswitchar 
        /// </summary>
        /// <param name="pServer">Adress till vCenter</param>
        /// <param name="pUserName">Användarnamn</param>
        /// <param name="pPassword">Lösenord</param>
        /// <param name="pSummary">Visa VMWare Tools information</param>
        /// <param name="pStorageProfile">Visa storage profile</param>
        /// <param name="pNetworks">Lista med nätverksswitchar</param>
        /// <returns>Returnerar en lista med virtuell maskiner</returns>
        public static List<Machine> GetMachines(string pServer, string pUserName, string pPassword, bool pSummary, bool pStorageProfile, List<Data.Network> pNetworks = null)
        {
            try
            {
                Inventory inventory = new Inventory(pServer, pUserName, pPassword, pSummary, pStorageProfile, pNetworks);
                SetLists(inventory);
                //lämna tillbaka datan från ett uppkopplad vCenter
                return inventory.Machines;
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Machines ends up as the same list object that GetMachines returns, so a change to either
        /// one shows in the other.
        /// </summary>
        private static void SetLists(Inventory pInventory)
        {
            Machines = pInventory.Machines;
            Datacenters = pInventory.Datacenters;
            Folders = pInventory.Folders;
            // Can be null, for example when pStorageProfile is false.
            StoragePolicies = pInventory.StoragePolicies;
        }
    }
}
