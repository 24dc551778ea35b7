/*
 * User-scoped settings kept between runs through ApplicationSettingsBase, reached by the caller
 * through the single Default instance. Each property reads and writes the base indexer under its
 * own name via nameof. Renaming a property therefore changes its stored key and loses any value
 * saved before. Changes are written to the user's config only when Save is called.
 */
using System.Configuration;

namespace VMInfoFace.Win.Properties
{
    /// <summary>
    /// User settings of the program, kept between its runs
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized marks this instance as thread-safe and returns the same object, so the cast
        /// back to Settings holds.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting, DefaultSettingValue("")]
        public string VServer { get => (string)this[nameof(VServer)]; set => this[nameof(VServer)] = value; }

        [UserScopedSetting, DefaultSettingValue("")]
        public string VUser { get => (string)this[nameof(VUser)]; set => this[nameof(VUser)] = value; }

        /// <summary>
        /// Encrypted password
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string VPassword { get => (string)this[nameof(VPassword)]; set => this[nameof(VPassword)] = value; }

        /// <summary>
        /// DefaultSettingValue is text that is converted to the property's type: "False" becomes a
        /// bool and "0" becomes an int.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool VSummary { get => (bool)this[nameof(VSummary)]; set => this[nameof(VSummary)] = value; }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int TabPageIndex { get => (int)this[nameof(TabPageIndex)]; set => this[nameof(TabPageIndex)] = value; }

        /// <summary>
        /// An empty string means no file has been remembered yet.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string LastNetworkConfigFile { get => (string)this[nameof(LastNetworkConfigFile)]; set => this[nameof(LastNetworkConfigFile)] = value; }
    }
}
