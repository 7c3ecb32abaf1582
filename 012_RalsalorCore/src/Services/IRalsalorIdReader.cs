using System;

namespace Ralsalor.Core.Services
{
    public interface IRalsalorIdReader
    {
        /// <summary>
        /// RalsalorId is also available with a checksum added.
        /// </summary>
        Guid MachineGuid { get; }

        string RalsalorId { get; }

        string RalsalorIdWithChecksum { get; }
    }
}
