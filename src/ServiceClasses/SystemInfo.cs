using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Reflection;
using Microsoft.Win32;

namespace Player.ServiceClasses
{
    public class SystemInfo
    {
        public string OsDescription = "";
        public string AssemblyVersion = "";

        public ObservableCollection<string> FrameworkVersions = new ObservableCollection<string>();
        public string Licensee = "";
        public string CultureName = "";

        public KeyValueNode RootNode = new KeyValueNode();

        /// <summary>
        /// This constructor reads the registry and the assembly file, and through LicenseValidator
        /// it also reads the licence file and runs management queries.
        /// </summary>
        public SystemInfo()
        {
            // Get the .net versions that are installed on the device
            Collection<Version> versions = GetVersionsFromRegistry();

            foreach (Version version in versions)
                FrameworkVersions.Add(version.ToString());

            AssemblyVersion = AssemblyName.GetAssemblyName(Assembly.GetExecutingAssembly().Location).Version.ToString();
            CultureName = CultureInfo.CurrentCulture.Name;

            // For the os
            var osInfo = Environment.OSVersion;
            OsDescription = osInfo.VersionString + Helpers.DecryptString("+TcnljtPa6b9F7nvyPNkfQ==") + osInfo.Platform.ToString();

            // Licensee is "" when no licence file matches this machine.
            var myLicence = new LicenseValidator();
            Licensee = myLicence.Licensee;
        }

        /// <summary>
        /// Loads a .NET version from the specified subkey in the Windows registry if the
        /// sub key represents a valid .NET version.
        /// </summary>
        /// <param name="parentKey">The registry key that may hold a .NET version.</param>
        /// <param name="subVersionName">The name of the registry subkey from which the key 
        /// was retrieved.</param>
        /// <param name="versions">A collection of versions. This method adds the version
        /// of the specified key if the key represents an installed .NET version
        /// that is not yet in the collection.</param>

        private static void LoadVersionsFromKey(RegistryKey parentKey, string subVersionName,
            Collection<Version> versions)
        {
            // Check for a valid .NET Framework version key
            if (parentKey != null)
            {
                // Convert.ToString turns a missing value into "", so a key without this value
                // counts as not installed.
                string installed = Convert.ToString(parentKey.GetValue(Helpers.DecryptString("VUkqZ3Y76ec=")));
                // A 1 value indicates that the .NET Framework is installed
                if (installed == "1")
                {
                    String version = Convert.ToString(parentKey.GetValue(Helpers.DecryptString("6ENwXfzvmuU=")));
                    if (String.IsNullOrEmpty(version))
                    {
                        // When there is no stored version value, the subkey name is used instead,
                        // without its leading 'v'. For example, "v2.0.50727" becomes "2.0.50727".
                        if (subVersionName.StartsWith("v"))
                        {
                            version = subVersionName.Substring(1);
                        }
                        else
                        {
                            version = subVersionName;
                        }
                    }

                    // The string must have two to four numeric parts, or the Version constructor
                    // throws.
                    Version aVersion = new Version(version);

                    // Version compares by value, so a version found in both a subkey and its inner
                    // key is added only once.
                    if ( ! versions.Contains(aVersion) )
                        versions.Add(aVersion);
                }
            }
        }

        /// <summary>
        /// Retrieves an array of valid .NET versions from the Windows registry.
        /// </summary>
        /// <returns>An array of valid .NET versions from the Windows registry.</returns>
        private static Collection<Version> GetVersionsFromRegistry()
        {
            var versions = new Collection<Version>();

            // Open the registry key that contains version information for .NET Framework 1.0 - 4,.
            string regPath = Helpers.DecryptString("edyvjph/qpoqSDIWIBSr+umr97lHAaFY51oFd9cJDBgGP3rVoO9UqLal0qJ6nBxR");
            // OpenSubKey returns null when the key is missing. In that case an empty collection is
            // returned.
            RegistryKey ndpKey = Registry.LocalMachine.OpenSubKey(regPath);
            
            if (ndpKey != null)
            {
                // Get the list of version keys.
                String[] subKeyNames = ndpKey.GetSubKeyNames();
                
                // Iterate through the list of version subkeys.
                foreach (String subKeyName in subKeyNames)
                {
                    // Open the version subkey and its two inner keys; all three are closed after use.
                    using (RegistryKey subKey = ndpKey.OpenSubKey(subKeyName))
                    using (RegistryKey firstInnerKey = subKey.OpenSubKey(Helpers.DecryptString("RJ3kviqlXRg=")))
                    using (RegistryKey secondInnerKey = subKey.OpenSubKey(Helpers.DecryptString("mf+Un7qhBmg=")))
                    {
                        // Each inner key may be null. LoadVersionsFromKey ignores a null key, and
                        // using accepts null.
                        LoadVersionsFromKey(subKey, subKeyName ,versions);
                        LoadVersionsFromKey(firstInnerKey, subKeyName, versions);
                        LoadVersionsFromKey(secondInnerKey, subKeyName, versions);
                    }
                }
                ndpKey.Close();
            }
            return versions;
        }
        
    }
}
