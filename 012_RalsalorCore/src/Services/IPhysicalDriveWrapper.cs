/*
 * Gets a drive handle and reads raw drive info bytes through it.
 */
using System;

namespace Ralsalor.Core.Services
{
    public interface IPhysicalDriveWrapper
    {
        IntPtr GetDriveHandle();

        byte[] GetDriveInfo(IntPtr driveHandle);
    }
}
