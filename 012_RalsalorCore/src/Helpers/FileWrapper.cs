/*
 * Instance wrapper that implements IFileWrapper by handing each call to the static System.IO.File
 * methods, Environment.GetFolderPath or a new FileStream. No method adds checks or catches
 * exceptions, so the framework exceptions for missing paths, access denial or existing targets
 * reach the caller unchanged. OpenStream differs from Open in accepting a share mode and returning
 * the base Stream type.
 */
using System;
using System.IO;

namespace Ralsalor.Core.Wrappers
{
    public class FileWrapper : IFileWrapper
    {
        public string GetSpecialPath(Environment.SpecialFolder folder)
        {
            return Environment.GetFolderPath(folder);
        }

        /// <summary>
        /// File.Create overwrites any existing file at path; bufferSize and options pass straight
        /// to the FileStream it returns.
        /// </summary>
        public FileStream Create(string path, int bufferSize, FileOptions options)
        {
            return File.Create(path, bufferSize, options);
        }

        public FileStream Open(string path, FileMode mode, FileAccess access)
        {
            return File.Open(path, mode, access);
        }

        public FileAttributes GetAttributes(string path)
        {
            return File.GetAttributes(path);
        }

        public void SetAttributes(string path, FileAttributes attributes)
        {
            File.SetAttributes(path, attributes);
        }

        public bool Exists(string path)
        {
            return File.Exists(path);
        }

        public void Move(string sourceFileName, string destinationFileName)
        {
            File.Move(sourceFileName, destinationFileName);
        }

        /// <summary>
        /// With overwrite false, File.Copy throws IOException when the destination already exists.
        /// </summary>
        public void Copy(string sourceFileName, string destinationFileName, bool overwrite)
        {
            File.Copy(sourceFileName, destinationFileName, overwrite);
        }

        public void Delete(string path)
        {
            File.Delete(path);
        }

        /// <summary>
        /// File.Replace puts the source contents in place of the destination and removes the
        /// source; the old destination is kept at the backup path when one is given.
        /// </summary>
        public void Replace(string sourceFileName, string destinationFileName, string destinationBackupFileName, bool ignoreMetadataErrors)
        {
            File.Replace(sourceFileName, destinationFileName, destinationBackupFileName, ignoreMetadataErrors);
        }

        public DateTime GetLastWriteTimeUtc(string path)
        {
            return File.GetLastWriteTimeUtc(path);
        }

        /// <summary>
        /// Without a share mode the file is opened unshared, as File.Open does.
        /// </summary>
        public Stream OpenStream(string path, FileMode mode, FileAccess access, FileShare share = FileShare.None)
        {
            // Built directly because the three-argument File.Open overload has no share parameter.
            return new FileStream(path, mode, access, share);
        }

        /// <summary>
        /// Loads the whole file into memory at once.
        /// </summary>
        public byte[] ReadAllBytes(string path)
        {
            return File.ReadAllBytes(path);
        }

        public void WriteAllBytes(string path, byte[] bytes)
        {
            // Creates the file or overwrites an existing one.
            File.WriteAllBytes(path, bytes);
        }
    }
}
