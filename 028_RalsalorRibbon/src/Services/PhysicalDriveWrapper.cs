using System;
using System.Runtime.InteropServices;
using Ralsalor.Core.Services;

namespace Ralsalor.Ribbon.Services
{
    /// <summary>
    /// Reads the storage device descriptor of the first physical disk through kernel32: the handle
    /// is opened without access rights (enough for the property query), and the descriptor bytes
    /// hold the vendor, product, revision and serial texts, each ended by a NUL.
    /// </summary>
    public class PhysicalDriveWrapper : IPhysicalDriveWrapper
    {
        private const string DrivePath = @"\\.\PhysicalDrive0";
        private const uint FileShareRead = 1;
        private const uint FileShareWrite = 2;
        private const uint OpenExisting = 3;
        private const uint IoctlStorageQueryProperty = 0x2D1400;
        private const int DescriptorBufferSize = 1024;

        [StructLayout(LayoutKind.Sequential)]
        private struct StoragePropertyQuery
        {
            public int PropertyId;
            public int QueryType;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
            public byte[] AdditionalParameters;
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr CreateFile(string fileName, uint desiredAccess, uint shareMode, IntPtr securityAttributes,
            uint creationDisposition, uint flagsAndAttributes, IntPtr templateFile);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool DeviceIoControl(IntPtr device, uint ioControlCode, ref StoragePropertyQuery inBuffer, int inBufferSize,
            byte[] outBuffer, int outBufferSize, out int bytesReturned, IntPtr overlapped);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        /// Gives IntPtr.Zero when the disk cannot be opened.
        /// </summary>
        public IntPtr GetDriveHandle()
        {
            var handle = CreateFile(DrivePath, 0, FileShareRead | FileShareWrite, IntPtr.Zero, OpenExisting, 0, IntPtr.Zero);
            return handle == new IntPtr(-1) ? IntPtr.Zero : handle;
        }

        /// <summary>
        /// Closes the handle after the query; a failed query gives an empty array.
        /// </summary>
        public byte[] GetDriveInfo(IntPtr driveHandle)
        {
            try
            {
                // StorageDeviceProperty (0), PropertyStandardQuery (0).
                var query = new StoragePropertyQuery { AdditionalParameters = new byte[1] };
                var buffer = new byte[DescriptorBufferSize];
                if (!DeviceIoControl(driveHandle, IoctlStorageQueryProperty, ref query, Marshal.SizeOf(query), buffer, buffer.Length,
                        out var bytesReturned, IntPtr.Zero))
                {
                    return Array.Empty<byte>();
                }

                var result = new byte[bytesReturned];
                Array.Copy(buffer, result, bytesReturned);
                return result;
            }
            finally
            {
                CloseHandle(driveHandle);
            }
        }
    }
}
