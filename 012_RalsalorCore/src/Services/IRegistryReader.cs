/*
 * Reads registry data: the machine GUID, one named value at a location with a fallback default,
 * and three device dictionaries keyed by string.
 */
using System.Collections.Generic;

namespace Ralsalor.Core.Services
{
    public interface IRegistryReader
    {
        string MachineGuid { get; }

        string GetRegistryValue(string location, string name, string defaultValue);

        Dictionary<string, string> GetRegistryDeviceContainers();

        Dictionary<string, string> GetRegistryDeviceClasses();

        Dictionary<string, string> GetRegistryDeviceSerialPort();
    }
}
