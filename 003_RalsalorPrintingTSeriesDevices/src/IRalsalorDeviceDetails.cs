/*
 * Extends device details with a ROM version, a device path and memory space information.
 */
using Ralsalor.Core.Printing;
using Ralsalor.Printers.TSeries.Responses;

namespace Ralsalor.Printing.TSeriesDevices
{
	public interface IRalsalorDeviceDetails : IDeviceDetails
	{
		int RomVersion { get; }

		string DevicePath { get; }

		MemorySpaceInformation MemorySpace { get; }
	}
}
