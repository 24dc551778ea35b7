/*
 * Runs fixed PowerShell scripts in-process and turns their output into .NET values: running
 * processes, available modules and their versions, and storage policy configurations read after
 * connecting to a server. Every command method also builds a text log of the commands it ran and
 * the rows it got back, and stores it in the shared static Result, so that property reflects only
 * the most recent call. GetStorePolicies calls GetVersion to build default module paths and copies
 * each intermediate Result into its own log before it is overwritten. String parameters reach the
 * scripts only through QuoteLiteral.
 */
using SIC;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using VMInfoFace.Data;

namespace VMInfoFace.Shell
{
    /// <summary>
    /// Class that runs PowerShell commands and keeps the text output of the last run in <see cref="Result"/>.
    /// </summary>
    public static class Command
    {
        #region ### Properties ###

        /// <summary>The text output of the last executed command method</summary>
        public static string Result { get; private set; } = "";

        #endregion

        #region ### Command methods ###

        /// <summary>
        /// Executes the PSScript Get-Process
        /// </summary>
        /// <returns>List of process name and id</returns>
        public static Dictionary<int, string> GetProcess()
        {
            Dictionary<int, string> result = new Dictionary<int, string>();
            string outText = "VMInfoFace PowerShell Command Get-Process" + Environment.NewLine;

            using (PowerShell powershell = PowerShell.Create())
            {
                PowerShell ps = PowerShell.Create();
                ps.AddScript("Get-Process");

                // Only results whose wrapped BaseObject is a System.Diagnostics.Process are kept,
                // because OfType drops anything else, so the dictionary and the log hold the same
                // entries.
                foreach (Process process in ps.Invoke().Select(x => x.BaseObject).OfType<Process>())
                {
                    result.Add(process.Id, process.ProcessName);
                    outText += process.Id + ", " + process.ProcessName + Environment.NewLine;
                }
            }
            outText += "VMInfoFace PowerShell Command Get-Process - finished" + Environment.NewLine;
            // Result is set only after the loop finishes, and this method has no catch, so an
            // exception propagates to the caller and leaves Result as the previous call left it.
            Result = outText;
            return result;
        }

        /// <summary>
        /// Executes the PSScript Get-Module -ListAvailable and returns the found fully qualified names including versions - search can be customized.
        /// </summary>
        /// <param name="pQualifiedName">Name of the modul for the search operation</param>
        /// <returns>List of name and version of the found PowerShell modules</returns>
        public static List<string> GetModules(string pQualifiedName = "")
        {
            // Any exception, from starting PowerShell to reading a Version property, becomes an
            // error description stored in Result plus an empty list, so nothing is thrown to the
            // caller.
            try
            {
                List<string> result = new List<string>();
                string outText = "VMInfoFace PowerShell Command method GetModules" + Environment.NewLine;
                string line = "";

                using (PowerShell powershell = PowerShell.Create())
                {
                    PowerShell ps = PowerShell.Create();

                    // With an empty or null name ModuleNameArgument adds nothing, so the script
                    // becomes Get-Module  -ListAvailable and lists every available module; a name
                    // such as Foo becomes Get-Module 'Foo' -ListAvailable.
                    ps.AddScript($"Get-Module {ModuleNameArgument(pQualifiedName)} -ListAvailable");
                    outText += "Commands:" + Environment.NewLine;
                    // Logs the exact script text queued, so the Result log shows what was run.
                    foreach (var command in ps.Commands.Commands)
                    {
                        outText += command.CommandText + Environment.NewLine;
                    }

                    var results = ps.Invoke();
                    outText += "Result:" + Environment.NewLine;

                    foreach (var psObject in results)
                    {
                        // Each entry is the object's text form followed by its Version in
                        // parentheses, so an object whose text is Foo with version 1.2.0 gives Foo
                        // (1.2.0).
                        line = psObject.ToString() + " (" + psObject.Properties["Version"].Value.ToString() + ")";
                        result.Add(line);
                        outText += line + Environment.NewLine;
                    }
                }
                outText += "VMInfoFace PowerShell Command method GetModules - finished" + Environment.NewLine;
                Result = outText;
                return result;
            }
            catch (Exception ex)
            {
                Result = (new Result(ref ex, null)).Description;
                return new List<string>();
            }
        }

        /// <summary>
        /// Returns the Version of the first module Get-Module -ListAvailable reports for the name,
        /// or an empty string when none is found, and logs the lookup in Result. On an exception
        /// the error description is both stored in Result and returned, so the return value is then
        /// that description rather than a version.
        /// </summary>
        public static string GetVersion(string pQualifiedName)
        {
            try
            {
                string outText = "VMInfoFace PowerShell Command method GetVersion" + Environment.NewLine;
                string result = "";

                using (PowerShell powershell = PowerShell.Create())
                {
                    PowerShell ps = PowerShell.Create();

                    ps.AddScript($"Get-Module {ModuleNameArgument(pQualifiedName)} -ListAvailable");
                    outText += "Commands:" + Environment.NewLine;
                    foreach (var command in ps.Commands.Commands)
                    {
                        outText += command.CommandText + Environment.NewLine;
                    }

                    var results = ps.Invoke();
                    outText += "Result (only first entry):" + Environment.NewLine;
                    // FirstOrDefault yields null on an empty result, which is the only way result
                    // stays empty without an exception.
                    var psObject = results.FirstOrDefault();
                    if (psObject == null)
                    {
                        outText += "Script result is null" + Environment.NewLine;
                    }
                    else
                    {
                        result = psObject.Properties["Version"].Value.ToString();
                        outText += "Version: " + result + Environment.NewLine;
                    }
                }
                outText += "VMInfoFace PowerShell Command method GetVersion - finished" + Environment.NewLine;
                Result = outText;
                return result;
            }
            catch (Exception ex)
            {
                Result = (new Result(ref ex, null)).Description;
                return Result;
            }
        }

        /// <summary>
        /// Gets VM Storage Policy Objects
        /// </summary>
        /// <returns>Storage policy for the given VM.</returns>
        public static List<StoragePolicy> GetStorePolicies(string pServer, string pUser, string pPassword, string[] pPowerShellDLLs = null, string pVMName = "")
        {
            // This placeholder is replaced by the GetVersion calls below when default paths are
            // built, and finally by the full log or an error description.
            Result = "Method GetStorePolicies in progress...";
            try
            {
                string outText = "VMInfoFace PowerShell Command method GetStorePolicies" + Environment.NewLine;
                using (PowerShell powershell = PowerShell.Create())
                {
                    PowerShell ps = PowerShell.Create();
                    string expStr = "";

                    // Without explicit DLL paths, two default paths are built from the installed
                    // versions of the Common and Sdk modules; each GetVersion call replaces
                    // Result, so its log is appended to outText right after. If a lookup finds
                    // nothing, its empty string leaves an empty folder name in that path.
                    if (pPowerShellDLLs == null)
                    {
                        string VMwareCommonShellVers = GetVersion("VMware.VimAutomation.Common");
                        outText += Result + Environment.NewLine;
                        string VMwareSdkShellVers = GetVersion("VMware.VimAutomation.Sdk");
                        outText += Result + Environment.NewLine;
                        pPowerShellDLLs = new string[] { $"%ProgramFiles%\\WindowsPowerShell\\Modules\\VMware.VimAutomation.Common\\{VMwareCommonShellVers}\\net45\\VMware.Binding.WsTrust.dll"
                                                       , $"%ProgramFiles%\\WindowsPowerShell\\Modules\\VMware.VimAutomation.Sdk\\{VMwareSdkShellVers}\\net45\\VMware.Security.CredentialStore.dll" };
                    }
                    foreach (var psDll in pPowerShellDLLs)
                    {
                        // Environment variables such as %ProgramFiles% are expanded here before
                        // quoting, because PowerShell does not expand the %NAME% form.
                        expStr = Environment.ExpandEnvironmentVariables(psDll);
                        ps.AddScript("Import-Module -Name " + QuoteLiteral(expStr));
                    }
                    ps.AddScript("Import-Module VMware.PowerCLI");
                    // connectText is kept on its own so the logging loop can recognise the connect
                    // command by this prefix and log it with the password masked.
                    string connectText = "Connect-VIServer -Server " + QuoteLiteral(pServer) + " -User " + QuoteLiteral(pUser) + " -Password ";
                    ps.AddScript(connectText + QuoteLiteral(pPassword));
                    // With a VM name only the storage configuration of that VM's hard disks is
                    // requested; otherwise the command runs without a filter. A null pVMName
                    // throws here and ends in the catch with an empty list.
                    if (pVMName.Length > 0) ps.AddScript("Get-SpbmEntityConfiguration -Harddisk (Get-VM " + QuoteLiteral(pVMName) + " | Get-HardDisk)");
                    else ps.AddScript("Get-SpbmEntityConfiguration");

                    outText += "Commands:" + Environment.NewLine;
                    foreach (var command in ps.Commands.Commands)
                    {
                        // A command such as Connect-VIServer -Server 'srv' -User 'u' -Password 'x'
                        // is logged as the same prefix followed by '********'; every other command
                        // is logged verbatim.
                        outText += (command.CommandText.StartsWith(connectText, StringComparison.Ordinal) ? connectText + "'********'" : command.CommandText) + Environment.NewLine;
                    }

                    var results = ps.Invoke();
                    outText += "Result:" + Environment.NewLine;
                    var listStorPol = new List<StoragePolicy>();
                    foreach (var psObject in results)
                    {
                        // Each result must carry Id, Entity, StoragePolicy, ComplianceStatus and
                        // TimeOfCheck, whose text forms go to StoragePolicy in that order; a
                        // failure reading any of them sends control to the catch, which discards
                        // the whole list.
                        listStorPol.Add(new StoragePolicy(psObject.Properties["Id"].Value.ToString(),
                                                          psObject.Properties["Entity"].Value.ToString(),
                                                          psObject.Properties["StoragePolicy"].Value.ToString(),
                                                          psObject.Properties["ComplianceStatus"].Value.ToString(),
                                                          psObject.Properties["TimeOfCheck"].Value.ToString()));
                        outText += psObject.ToString() + Environment.NewLine;
                    }
                    outText += "VMInfoFace PowerShell Command method GetStorePolicies - finished" + Environment.NewLine;
                    Result = outText;
                    return listStorPol;
                }
            }
            catch (Exception ex)
            {
                // Only the catch path reaches the final return, giving an empty list while Result
                // holds the error description.
                Result = (new Result(ref ex, null)).Description;
            }
            return new List<StoragePolicy>();
        }
        #endregion

        #region ### Helper methods ###

        /// <summary>
        /// Returns the value as a PowerShell single-quoted literal string.
        /// </summary>
        private static string QuoteLiteral(string value)
        {
            // Doubling each single quote is how a single-quoted PowerShell string escapes it, so
            // a'b becomes 'a''b' and the value cannot end the literal early; null is treated as
            // empty and gives ''.
            return "'" + (value ?? "").Replace("'", "''") + "'";
        }

        /// <summary>
        /// Returns the module name as a quoted argument, or an empty text if no name is given.
        /// </summary>
        private static string ModuleNameArgument(string value)
        {
            return string.IsNullOrEmpty(value) ? "" : QuoteLiteral(value);
        }

        #endregion

    }
}
