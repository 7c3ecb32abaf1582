using System;

namespace Ralsalor.Printing.Usb
{
    /// <summary>
    /// The kernel32 file calls a USB connector makes on a device path. A handle that is
    /// IntPtr.Zero or -1 (INVALID_HANDLE_VALUE) means the device could not be opened.
    /// </summary>
    public interface INativeFileAccessWrapper
    {
        /// <summary>
        /// Opens the device for reading and writing; overlapped opens it for reads that can time out.
        /// </summary>
        IntPtr CreateFile(string devicePath, bool overlapped);

        void CloseHandle(IntPtr handle);

        /// <summary>
        /// Returns the number of bytes written, or -1 when the write failed.
        /// </summary>
        int WriteFile(IntPtr handle, byte[] buffer, int offset, int count);

        /// <summary>
        /// Waits for the device's answer; returns the number of bytes read (0 when the device has
        /// nothing to send), or -1 when the read failed.
        /// </summary>
        int ReadFile(IntPtr handle, byte[] buffer, int count);

        /// <summary>
        /// As ReadFile, but gives up after timeout milliseconds and then returns 0. Needs a handle
        /// opened as overlapped.
        /// </summary>
        int ReadFileOverlapped(IntPtr handle, byte[] buffer, int count, int timeout);
    }
}
