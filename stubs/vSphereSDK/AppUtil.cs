// Stand-in for AppUtil of VMware's vSphere SDK, and for the vCenter server behind it.
// A server is a JSON file <host>.json in the folder that the environment variable VCENTER_STUB_DIR
// names (stubs/vcenter holds an example): its "user" and "password", its managed "objects"
// (type, value and vSphere properties) and the "storagePolicies" of VM hard disks, which the
// PowerCLI stand-in (stubs/Modules/VMware.PowerCLI) reads. Each connect() reads the file anew.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Vim25Api;

namespace AppUtil
{
    public class AppUtil
    {
        private readonly Dictionary<string, string> options = new Dictionary<string, string>();
        private ServiceUtil serviceUtil;

        /// <summary>
        /// Takes the options: --url, --username, --password and flags such as --disablesso
        /// </summary>
        public static AppUtil initialize(string pAppName, string[] pArguments)
        {
            AppUtil appUtil = new AppUtil();
            for (int i = 0; i < pArguments.Length; i++)
            {
                bool hasValue = i + 1 < pArguments.Length && !pArguments[i + 1].StartsWith("--");
                appUtil.options[pArguments[i]] = hasValue ? pArguments[++i] : "";
            }
            return appUtil;
        }

        /// <summary>
        /// Logs in at the server: throws for a server without a file and for a wrong user or password
        /// </summary>
        public void connect()
        {
            string host = new Uri(options["--url"]).Host;
            string file = Path.Combine(Environment.GetEnvironmentVariable("VCENTER_STUB_DIR") ?? "", host + ".json");
            if (!File.Exists(file))
                throw new Exception("Unable to connect to the remote server " + host);

            JsonElement server = JsonDocument.Parse(File.ReadAllText(file)).RootElement;
            if (!string.Equals(server.GetProperty("user").GetString(), options["--username"], StringComparison.OrdinalIgnoreCase)
                || server.GetProperty("password").GetString() != options["--password"])
                throw new Exception("Cannot complete login due to an incorrect user name or password.");

            serviceUtil = new ServiceUtil(server);
        }

        public void disConnect()
        {
            serviceUtil = null;
        }

        public ServiceUtil getServiceUtil()
        {
            return serviceUtil;
        }
    }

    public class ServiceUtil
    {
        /// <summary>
        /// Types of the vSphere properties that are objects; other values come as text
        /// </summary>
        private static readonly Dictionary<string, Type> propertyTypes = new Dictionary<string, Type>
        {
            ["parent"] = typeof(ManagedObjectReference),
            ["vmFolder"] = typeof(ManagedObjectReference),
            ["config"] = typeof(VirtualMachineConfigInfo),
            ["guest"] = typeof(GuestInfo),
            ["layout"] = typeof(VirtualMachineFileLayout),
            ["layoutEx"] = typeof(VirtualMachineFileLayoutEx),
            ["summary"] = typeof(VirtualMachineSummary)
        };

        private readonly JsonElement server;

        internal ServiceUtil(JsonElement pServer)
        {
            server = pServer;
        }

        /// <summary>
        /// Each managed object of the types asked (index 0 of each type info), with those of the
        /// asked properties (the other indexes) that it has. The whole inventory is searched.
        /// </summary>
        public ObjectContent[] GetContentsRecursively(ManagedObjectReference pCollector, ManagedObjectReference pRoot, string[][] pTypeInfo, bool pRecurse)
        {
            List<ObjectContent> contents = new List<ObjectContent>();

            foreach (JsonElement item in server.GetProperty("objects").EnumerateArray())
            {
                string type = item.GetProperty("type").GetString();
                string[] typeInfo = pTypeInfo.FirstOrDefault(t => t[0] == type);
                if (typeInfo == null)
                    continue;

                JsonElement properties = item.GetProperty("properties");
                contents.Add(new ObjectContent()
                {
                    obj = new ManagedObjectReference() { type = type, Value = item.GetProperty("value").GetString() },
                    propSet = typeInfo.Skip(1)
                        .Where(name => properties.TryGetProperty(name, out _))
                        .Select(name => new DynamicProperty() { name = name, val = GetValue(name, properties.GetProperty(name)) })
                        .ToArray()
                });
            }

            return contents.ToArray();
        }

        private static object GetValue(string pName, JsonElement pValue)
        {
            if (propertyTypes.TryGetValue(pName, out Type type))
                return pValue.Deserialize(type);

            return pValue.ValueKind == JsonValueKind.String ? pValue.GetString() : pValue.ToString();
        }
    }
}
