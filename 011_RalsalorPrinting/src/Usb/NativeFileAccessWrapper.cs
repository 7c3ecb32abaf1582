/*
 * Performs the kernel32 open, close, read and write calls on a device path. The three transfer
 * methods differ only in direction, offset and wait: writes and ReadFile wait without limit, while
 * ReadFileOverlapped waits the given milliseconds. Transfer starts the operation, waits on its
 * event and cancels it on timeout. It then collects the result, turning a cancelled transfer into
 * 0 and any other failure into -1.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Ralsalor.Printing.Usb
{
    /// <summary>
    /// INativeFileAccessWrapper over kernel32. Every transfer goes through an OVERLAPPED with its
    /// own event, which works for handles opened with or without FILE_FLAG_OVERLAPPED; the buffer
    /// stays pinned until the transfer has ended or has been cancelled.
    /// </summary>
    public class NativeFileAccessWrapper : INativeFileAccessWrapper
    {
        /// <summary>
        /// Standard Win32 access, share and creation values. FileFlagOverlapped goes into the flags
        /// argument, not the access argument, so sharing GenericWrite's value causes no clash.
        /// </summary>
        private const uint GenericRead = 0x80000000;
        private const uint GenericWrite = 0x40000000;
        private const uint FileShareRead = 0x00000001;
        private const uint FileShareWrite = 0x00000002;
        private const uint OpenExisting = 3;
        private const uint FileFlagOverlapped = 0x40000000;
        private const int ErrorIoPending = 997;
        /// <summary>
        /// These error codes are read through GetLastWin32Error, which works because every import
        /// sets SetLastError.
        /// </summary>
        private const int ErrorOperationAborted = 995;

        public IntPtr CreateFile(string devicePath, bool overlapped)
        {
            // Both share flags let other handles to the same device stay open. OpenExisting fails
            // rather than creating anything when the path is gone, and the call then returns
            // INVALID_HANDLE_VALUE.
            return NativeMethods.CreateFile(devicePath, GenericRead | GenericWrite, FileShareRead | FileShareWrite, IntPtr.Zero,
                OpenExisting, overlapped ? FileFlagOverlapped : 0, IntPtr.Zero);
        }

        public void CloseHandle(IntPtr handle)
        {
            NativeMethods.CloseHandle(handle);
        }

        public int WriteFile(IntPtr handle, byte[] buffer, int offset, int count)
        {
            return Transfer(handle, buffer, offset, count, true, Timeout.Infinite);
        }

        public int ReadFile(IntPtr handle, byte[] buffer, int count)
        {
            return Transfer(handle, buffer, 0, count, false, Timeout.Infinite);
        }

        public int ReadFileOverlapped(IntPtr handle, byte[] buffer, int count, int timeout)
        {
            return Transfer(handle, buffer, 0, count, false, timeout);
        }

        private static int Transfer(IntPtr handle, byte[] buffer, int offset, int count, bool write, int timeout)
        {
            using (var completed = new ManualResetEvent(false))
            {
                // Pinned so the garbage collector cannot move the array while the kernel reads
                // from it or writes into it.
                var pinnedBuffer = GCHandle.Alloc(buffer, GCHandleType.Pinned);
                // The OVERLAPPED lives in unmanaged memory, so its address stays fixed for the
                // whole transfer.
                var overlapped = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(NativeOverlapped)));
                try
                {
                    Marshal.StructureToPtr(new NativeOverlapped { EventHandle = completed.SafeWaitHandle.DangerousGetHandle() }, overlapped, false);
                    // Writes start at buffer[offset]; reads always pass an offset of 0.
                    var data = IntPtr.Add(pinnedBuffer.AddrOfPinnedObject(), offset);
                    int transferred;
                    var done = write
                        ? NativeMethods.WriteFile(handle, data, count, out transferred, overlapped)
                        : NativeMethods.ReadFile(handle, data, count, out transferred, overlapped);
                    // A pending result is not a failure. Any other error means the transfer never
                    // started, so there is nothing to wait for or cancel.
                    if (!done && Marshal.GetLastWin32Error() != ErrorIoPending)
                    {
                        return -1;
                    }

                    // Example: ReadFileOverlapped with 2000 on a silent device. The wait returns
                    // false after 2000 ms, CancelIo stops the read, and GetOverlappedResult fails
                    // with ErrorOperationAborted, so the call returns 0. If data arrived just
                    // before the cancel, the bytes read are returned instead.
                    if (!completed.WaitOne(timeout))
                    {
                        NativeMethods.CancelIo(handle);
                    }

                    // Waits for the end of the transfer (or of its cancellation) before the buffer
                    // and the OVERLAPPED are released.
                    if (!NativeMethods.GetOverlappedResult(handle, overlapped, out transferred, true))
                    {
                        return Marshal.GetLastWin32Error() == ErrorOperationAborted ? 0 : -1;
                    }

                    // The number of bytes actually moved, which can be fewer than count for a
                    // short device answer.
                    return transferred;
                }
                finally
                {
                    // Released only here, after the blocking wait above, so the kernel can no
                    // longer be using them.
                    Marshal.FreeHGlobal(overlapped);
                    pinnedBuffer.Free();
                }
            }
        }

        private static class NativeMethods
        {
            [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
            public static extern IntPtr CreateFile(string fileName, uint desiredAccess, uint shareMode, IntPtr securityAttributes,
                uint creationDisposition, uint flagsAndAttributes, IntPtr templateFile);

            [DllImport("kernel32.dll", SetLastError = true)]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool CloseHandle(IntPtr handle);

            [DllImport("kernel32.dll", SetLastError = true)]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool WriteFile(IntPtr handle, IntPtr buffer, int numberOfBytesToWrite, out int numberOfBytesWritten, IntPtr overlapped);

            [DllImport("kernel32.dll", SetLastError = true)]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool ReadFile(IntPtr handle, IntPtr buffer, int numberOfBytesToRead, out int numberOfBytesRead, IntPtr overlapped);

            [DllImport("kernel32.dll", SetLastError = true)]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool GetOverlappedResult(IntPtr handle, IntPtr overlapped, out int numberOfBytesTransferred, [MarshalAs(UnmanagedType.Bool)] bool wait);

            [DllImport("kernel32.dll", SetLastError = true)]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool CancelIo(IntPtr handle);
        }
    }
}
