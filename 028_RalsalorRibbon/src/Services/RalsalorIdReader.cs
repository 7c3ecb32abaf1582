using System;
using Norbeza.Core.License;
using Ralsalor.Core.Services;

namespace Ralsalor.Ribbon.Services
{
    /// <summary>
    /// The Ralsalor ID of this machine: the registry machine guid written with the ID alphabet,
    /// and, with checksum, followed by a dash and the four-character hash of the physical disk.
    /// </summary>
    public class RalsalorIdReader : IRalsalorIdReader
    {
        private readonly IRegistryReader registryReader;
        private readonly IGuidConverter guidConverter;
        private readonly IPhysicalReader physicalReader;

        public RalsalorIdReader(IRegistryReader registryReader, IGuidConverter guidConverter, IPhysicalReader physicalReader)
        {
            this.registryReader = registryReader;
            this.guidConverter = guidConverter;
            this.physicalReader = physicalReader;
        }

        public Guid MachineGuid => Guid.Parse(registryReader.MachineGuid);

        public string RalsalorId => guidConverter.Encode(MachineGuid);

        public string RalsalorIdWithChecksum => RalsalorId + "-" + physicalReader.GetPhysicalHash();
    }
}
