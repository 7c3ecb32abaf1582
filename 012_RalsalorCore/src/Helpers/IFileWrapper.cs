/*
 * Abstraction over file-system calls that FileWrapper fulfils by delegating to System.IO.File and
 * Environment. Code that holds an IFileWrapper reaches the file system only through these methods,
 * so another implementation can stand in its place.
 */
using System;
using System.IO;

namespace Ralsalor.Core.Wrappers
{
    public interface IFileWrapper
    {
        string GetSpecialPath(Environment.SpecialFolder folder);
        FileStream Create(string path, int bufferSize, FileOptions options);
        FileStream Open(string path, FileMode mode, FileAccess access);
        FileAttributes GetAttributes(string path);
        void SetAttributes(string path, FileAttributes attributes);
        bool Exists(string path);
        void Move(string sourceFileName, string destinationFileName);
        void Copy(string sourceFileName, string destinationFileName, bool overwrite);
        void Delete(string path);
        void Replace(string sourceFileName, string destinationFileName, string destinationBackupFileName, bool ignoreMetadataErrors);
        DateTime GetLastWriteTimeUtc(string path);
        /// <summary>
        /// When no share mode is passed, FileShare.None opens the file exclusively, so other opens
        /// of the same file fail while the stream is open.
        /// </summary>
        Stream OpenStream(string path, FileMode mode, FileAccess access, FileShare share = FileShare.None);
        byte[] ReadAllBytes(string path);
        void WriteAllBytes(string path, byte[] bytes);
    }
}
