/*
 * Looks up the installed product in the 32-bit view of the machine-wide Uninstall registry key by
 * matching each entry's DisplayName, and reads the installer language and a packed version number
 * from the matching entry.
 */
using Microsoft.Win32;
using System;
using System.Globalization;

namespace Ralsalor.Core.Services
{
    public static class InstalledVersion
    {
        /// <summary>
        ///     Checks the windows registry for represented parameters
        /// </summary>
        /// <param name="version">The setup version</param>
        /// <param name="installerCulture">The installer language</param>
        public static bool CheckInstalledParameters(out Version version, out CultureInfo installerCulture) //false: not installed
        {
            // Defaults when nothing is found: version stays null and the culture is en-US.
            version = null;
            installerCulture = new CultureInfo("en-US");

            using (var localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
            {
                // ReSharper disable once AssignNullToNotNullAttribute
                using (var regKey = localKey.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall"))
                {
                    if (regKey == null)
                    {
                        // Without the Uninstall key nothing can be found, so the defaults are
                        // returned with false.
                        return false;
                    }

                    foreach (var subKeyName in regKey.GetSubKeyNames())
                    {
                        using (var ralsalorKey = regKey.OpenSubKey(subKeyName))
                        {
                            // Subkeys that cannot be opened or that belong to other products are
                            // skipped.
                            if (ralsalorKey == null || ralsalorKey.GetValue("DisplayName") as string != "Ralsalor Creator")
                            {
                                continue;
                            }

                            //language
                            var lang = (int)ralsalorKey.GetValue("Language");
                            // The Language value, cast to int above, is used as a culture
                            // identifier; a missing or non-integer value makes that cast throw.
                            installerCulture = new CultureInfo(lang); //0x409 => us, 0x0409 => us 


                            // COMPONENT_INSTALLER_VERSION = MAJOR.MINOR.PATCH.BUILD
                            var versionBytes = BitConverter.GetBytes((int)ralsalorKey.GetValue("Version"));
                            // On a little-endian machine the Version DWORD splits into its low two
                            // bytes as build, the third byte as patch and the top byte as minor;
                            // for example 0x0203000A gives bytes 0A 00 03 02, so build 10, patch
                            // 3, minor 2 and a Version of 2.3.10.0.
                            var build = BitConverter.ToInt16(versionBytes, 0);
                            var patch = versionBytes[2];
                            var minor = versionBytes[3];

                            // .NET System.Version = MAJOR.MINOR.Build.Revision

                            version = new Version(minor, patch, build, 0);

                            if (minor != 0 || patch != 0 || build != 0)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }
    }
}
