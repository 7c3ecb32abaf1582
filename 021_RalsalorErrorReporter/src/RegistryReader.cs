/*
 * Reads from the 64-bit view of HKEY_LOCAL_MACHINE: single named values with an optional fallback,
 * the machine GUID, and three device maps taken from the DeviceContainers and DeviceClasses keys.
 * Each device method opens the hive itself, walks the subkeys and fills a string dictionary. If
 * anything throws, it returns an empty dictionary instead. GetRegistryDeviceClasses first builds a
 * map from ContentId to container, then has BuildSpecClass resolve each device class record
 * against it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Microsoft.Win32;
using Ralsalor.Core.Services;

namespace Ralsalor.ErrorReporter
{
    [SuppressMessage("Design", "CA1062:Validar argumentos de métodos públicos", Justification = "<Pendente>")]
    public class RegistryReader : IRegistryReader
    {
        /// <summary>
        /// Passes null as the default, so a missing key or value throws KeyNotFoundException
        /// instead of returning a fallback.
        /// </summary>
        public string MachineGuid => GetRegistryValue(@"SOFTWARE\Microsoft\Cryptography", "MachineGuid", null);

        /// <summary>
        /// A null defaultValue marks the value as required, and a missing key or value then throws;
        /// with a non-null default, that default is returned instead. Found values are returned
        /// through ToString, so non-string registry data comes back as text.
        /// </summary>
        public string GetRegistryValue(string location, string name, string defaultValue)
        {
            // Registry64 reads the 64-bit view even from a 32-bit process on 64-bit Windows; both
            // keys are disposed when the block is left.
            using (var localMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (var key = localMachine.OpenSubKey(location))
            {
                if (key == null)
                {
                    if (defaultValue == null)
                    {
                        throw new KeyNotFoundException(
                            string.Format(CultureInfo.InvariantCulture,
                                "The location {0} cannot be found in the registry.",
                                location));
                    }

                    return defaultValue;
                }

                var value = key.GetValue(name);

                if (value != null)
                {
                    return value.ToString();
                }

                if (defaultValue == null)
                {
                    throw new KeyNotFoundException(
                        string.Format(CultureInfo.InvariantCulture,
                            "The field {0} cannot be found in the registry",
                            name));
                }

                return defaultValue;
            }
        }

        /// <summary>
        /// For each container it opens the nested subkey named twice (name\name) and pairs the
        /// first value names that start with each of two prefixes. Both the key and the value of
        /// the result are value names, not value data. A container that lacks either prefix is
        /// skipped.
        /// </summary>
        public Dictionary<string, string> GetRegistryDeviceContainers()
        {
            var specContainers = new Dictionary<string, string>();

            try
            {
                using (var localMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                using (var containers = localMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\DeviceContainers"))
                {
                    if (containers != null)
                    {
                        foreach (var containerName in containers.GetSubKeyNames())
                        {
                            using (var container = containers.OpenSubKey(containerName + @"\" + containerName))
                            {
                                if (container != null)
                                {
                                    var valueNames = container.GetValueNames();
                                    var vidPid = valueNames.FirstOrDefault(x => x.StartsWith("BaseContainerDevicePaths"));
                                    var serialOrInstanceId = valueNames.FirstOrDefault(x => x.StartsWith("Device_BaseContainerId_USBSERIAL"));
                                    if (vidPid != null && serialOrInstanceId != null)
                                    {
                                        // Add throws on a repeated value name, and the catch below
                                        // then discards every entry gathered so far.
                                        specContainers.Add(vidPid, serialOrInstanceId);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // Any exception yields an empty map, not the entries collected before it.
                return new Dictionary<string, string>();
            }

            return specContainers;
        }

        public Dictionary<string, string> GetRegistryDeviceClasses()
        {
            var specClasses = new Dictionary<string, string>();

            try
            {
                using (var localMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                {
                    // The container map must exist before the class walk, because BuildSpecClass
                    // matches every record's container id against its keys; exceptions thrown
                    // while building it also land in the catch below.
                    var containers = GetRegistryDeviceClassesEntryList(localMachine);

                    using (var devicesClasses = localMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\DeviceClasses"))
                    {
                        if (devicesClasses != null)
                        {
                            foreach (var deviceClassName in devicesClasses.GetSubKeyNames())
                            {
                                using (var deviceClass = devicesClasses.OpenSubKey(deviceClassName))
                                {
                                    // deviceClass is null when the subkey cannot be opened, and
                                    // BuildSpecClass then returns at once.
                                    BuildSpecClass(deviceClass, deviceClassName, devicesClasses, specClasses, containers);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                return new Dictionary<string, string>();
            }

            return specClasses;
        }

        /// <summary>
        /// Keys each entry by prefixing the found value name: a value name X that starts with
        /// Device_BaseContainerId_PORT becomes key Device_serialPortName_X with value X. Only the
        /// first matching name in each container is used.
        /// </summary>
        public Dictionary<string, string> GetRegistryDeviceSerialPort()
        {
            var specPorts = new Dictionary<string, string>();

            try
            {
                using (var localMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                using (var containers = localMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\DeviceContainers"))
                {
                    if (containers != null)
                    {
                        foreach (var containerName in containers.GetSubKeyNames())
                        {
                            using (var container = containers.OpenSubKey(containerName + @"\" + containerName))
                            {
                                if (container != null)
                                {
                                    var vidPid = container.GetValueNames().FirstOrDefault(x => x.StartsWith("Device_BaseContainerId_PORT"));
                                    if (vidPid != null)
                                    {
                                        // Add throws if two containers yield the same name, and
                                        // the catch then returns an empty map.
                                        specPorts.Add("Device_serialPortName_" + vidPid, vidPid);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                return new Dictionary<string, string>();
            }

            return specPorts;
        }

        /// <summary>
        /// deviceClassName is the device-class key name; each record is looked up under that class path joined
        /// with path separators, ending in its "#" subkey.
        /// </summary>
        private static void BuildSpecClass(RegistryKey deviceClass, string deviceClassName, RegistryKey deviceClasses, Dictionary<string, string> specClasses, Dictionary<string, string> containers)
        {
            if (deviceClass == null)
            {
                return;
            }

            // Each record subkey name becomes a key in specClasses, so a name that repeats in
            // another device class makes Add throw, which empties the caller's whole result.
            foreach (var deviceClassRecordName in deviceClass.GetSubKeyNames())
            {
                var devicePath = deviceClassName + @"\" + deviceClassRecordName + @"\#";
                using (var deviceNumberKey = deviceClasses.OpenSubKey(devicePath))
                {
                    // A missing # subkey or ContainerID value gives null, and the record is
                    // skipped.
                    var containerId = deviceNumberKey?.GetValue("ContainerID");

                    if (containerId == null)
                    {
                        continue;
                    }

                    // Upper-cases and drops "{" so the id can be matched by substring against keys
                    // in containers; the closing "}" is kept.
                    var searchText = containerId.ToString().ToUpper().Replace("{", string.Empty);

                    // Takes the first container key that contains searchText. For example,
                    // ContainerID {ab-12} gives AB-12}, which matches a key holding that text.
                    // Contains is case-sensitive, so only keys already in upper case can match.
                    // With no match, FirstOrDefault yields a default pair and the record maps to
                    // null.
                    specClasses.Add(deviceClassRecordName, containers.FirstOrDefault(x => x.Key.Contains(searchText)).Value);
                }
            }
        }

        /// <summary>
        /// Maps each container's ContentId property, read under a fixed property subkey, to the
        /// container's subkey name; a container missing any step of that path is skipped.
        /// </summary>
        private Dictionary<string, string> GetRegistryDeviceClassesEntryList(RegistryKey localMachine)
        {
            var containerDictionary = new Dictionary<string, string>();

            using (var containers = localMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\DeviceContainers"))
            {
                if (containers != null)
                {
                    foreach (var containerName in containers.GetSubKeyNames())
                    {
                        var containerId = containers?.OpenSubKey(containerName)?.OpenSubKey(@"Properties\{83da6326-97a6-4088-9453-a19231573b29}")?.GetValue("ContentId")?.ToString();

                        if (containerId != null)
                        {
                            // A ContentId shared by two containers makes Add throw;
                            // GetRegistryDeviceClasses catches it and returns an empty map.
                            containerDictionary.Add(containerId, containerName);
                        }
                    }
                }
            }

            return containerDictionary;
        }
    }
}
