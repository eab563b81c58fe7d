/*
 * Holds four user-scoped on/off flags, each defaulting to false. Each property reads and writes
 * the settings base's string indexer under a key equal to its own name, and every caller shares
 * one instance through Default.
 */
using System.Configuration;

namespace TeldaLor.Properties
{
    /// <summary>
    /// The user settings for the contact pop, all off by default.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the settings in a thread-safe instance, cast back to Settings; the
        /// static initializer builds it once per application domain.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ScreenPopBrowserEnabled
        {
            // The indexer key must match the property name exactly, since the settings base finds
            // the setting by that name and throws on an unknown one.
            get { return (bool)this["ScreenPopBrowserEnabled"]; }
            // Assigning changes only the value in memory; it reaches the user's configuration file
            // when Save is called on the settings.
            set { this["ScreenPopBrowserEnabled"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ScreenPopOutlookEnabled
        {
            get { return (bool)this["ScreenPopOutlookEnabled"]; }
            set { this["ScreenPopOutlookEnabled"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool PoponCLI
        {
            get { return (bool)this["PoponCLI"]; }
            set { this["PoponCLI"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool PoponOutdial
        {
            get { return (bool)this["PoponOutdial"]; }
            set { this["PoponOutdial"] = value; }
        }
    }
}
