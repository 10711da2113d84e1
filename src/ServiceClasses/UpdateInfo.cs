/*
 * Decides whether the version string, parsed by System.Version, is newer than the running
 * assembly's version.
 */
using System;
using System.Reflection;

namespace Player.ServiceClasses
{
    public class UpdateInfo
    {
        public string version = "";

        public bool IsUpdateAvailable()
        {
            return new Version(version) > Assembly.GetExecutingAssembly().GetName().Version;
        }
    }
}
