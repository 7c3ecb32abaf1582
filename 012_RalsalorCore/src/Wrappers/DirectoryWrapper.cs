/*
 * Lists and probes the local file system for a browsing view. Given a directory, it returns the
 * accessible subdirectories followed by the files; given none, it returns the machine's drives.
 * Results are lists of FileSystemElementInfo entries with a validity flag, so a failure while
 * reading drives, subdirectories or files yields an invalid list rather than an exception. Hidden
 * subdirectories, and those whose access rules can't be read, are left out. Parent lookup falls
 * back to the user profile folder for a path that doesn't exist.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using Ralsalor.Core.Wrappers;

namespace Ralsalor.Core.Wrappers
{
    public class DirectoryWrapper : IDirectoryWrapper
    {
        public DirectoryWrapper()
        {
            // Resolved once here, and GetParent uses it as its fallback location.
            UserDirectory = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
        }

        public string UserDirectory { get; }

        #region IDirectoryWrapper Members

        public bool Exists(string directory)
        {
            return Directory.Exists(directory);
        }

        public DirectoryInfo CreateDirectory(string path)
        {
            return Directory.CreateDirectory(path);
        }

        public IEnumerable<string> EnumerateFiles(string path, string searchPattern, SearchOption searchOption)
        {
            return Directory.EnumerateFiles(path, searchPattern, searchOption);
        }

        public string GetParent(string directory)
        {
            try
            {
                // Directory.Exists gives false for a null or non-existent path, so those cases
                // yield the user profile folder instead of a parent.
                if (!Exists(directory))
                {
                    return UserDirectory;
                }
                // A root such as C:\ has no parent, so the result is null. Any exception also
                // yields null.
                return new DirectoryInfo(directory).Parent?.FullName;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public FileSystemElements GetChildren(string directory, string searchPattern = null)
        {
            // Null or empty means the top level, so drives are listed instead of a folder's
            // contents.
            if (string.IsNullOrEmpty(directory))
            {
                return GetDrives();
            }
            FileSystemElements children = new FileSystemElements();
            DirectoryInfo directoryInfo = new DirectoryInfo(directory);
            FileSystemElements dirs = GetDirectories(directoryInfo);
            FileSystemElements files = GetFiles(directoryInfo, searchPattern);
            // The merged list is invalid if either part failed. A failed part is the empty Invalid
            // list, so it adds no entries.
            children.IsValid = dirs.IsValid && files.IsValid;
            children.AddRange(dirs);
            children.AddRange(files);
            return children;
        }

        private static FileSystemElements GetDrives()
        {
            try
            {
                return new FileSystemElements(DriveInfo.GetDrives().Select(info => new FileSystemElementInfo(info)));
            }
            catch (Exception ex)
            {
                return FileSystemElements.Invalid;
            }
        }

        public bool IsWritable(string directory)
        {
            try
            {
                // Creates a randomly named file with a one-byte buffer, and the system deletes it
                // on close. Success shows that the directory accepts writes. Only access-denied is
                // turned into false; other errors, such as a missing directory, propagate to the
                // caller.
                using (File.Create(Path.Combine(directory, Path.GetRandomFileName()), 1, FileOptions.DeleteOnClose))
                {
                    return true;
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                return false;
            }

        }

        /// <summary>
        /// A null search pattern is treated as "*", so every file is listed.
        /// </summary>
        private static FileSystemElements GetFiles(DirectoryInfo directoryInfo, string searchPattern)
        {
            FileSystemElements files = new FileSystemElements();
            try
            {
                foreach (FileInfo fileInfo in directoryInfo.GetFiles(searchPattern ?? "*"))
                {
                    files.Add(new FileSystemElementInfo(fileInfo));
                }
            }
            catch (Exception ex)
            {
                // Any failure discards the files already collected.
                return FileSystemElements.Invalid;
            }
            return files;
        }


        private static FileSystemElements GetDirectories(DirectoryInfo directoryInfo)
        {
            FileSystemElements directories = new FileSystemElements();
            try
            {
                foreach (DirectoryInfo dir in directoryInfo.GetDirectories())
                {
                    // Hidden or unreadable subdirectories are skipped one by one, and the rest of
                    // the listing still succeeds.
                    if (CanAccessDirectory(dir))
                    {
                        directories.Add(new FileSystemElementInfo(dir));
                    }
                }
            }
            catch (Exception ex)
            {
                return FileSystemElements.Invalid;
            }
            return directories;
        }

        private static bool CanAccessDirectory(DirectoryInfo directoryInfo)
        {
            if ((directoryInfo.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
            {
                return false;
            }
            try
            {
                // The access test is whether reading the access rules throws; the returned rules
                // are not used.
                directoryInfo.GetAccessControl(AccessControlSections.Access);
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion
    }

    /// <summary>
    /// Flattened description of a drive, directory or file. A drive has no parent or write time and
    /// uses its name as its full name, for example "C:\".
    /// </summary>
    public struct FileSystemElementInfo
    {
        public PathTypes Type { get; set; }
        public string Name { get; set; }
        public string Parent { get; set; }
        public string FullName { get; set; }
        public DateTime? LastWriteTime { get; set; }

        public FileSystemElementInfo(DirectoryInfo info)
        {
            Type = PathTypes.Directory;
            Name = info.Name;
            Parent = info.Parent?.FullName;
            FullName = info.FullName;
            LastWriteTime = info.LastWriteTime;
        }

        public FileSystemElementInfo(FileInfo info)
        {
            Type = PathTypes.File;
            Name = info.Name;
            Parent = info.DirectoryName;
            FullName = info.FullName;
            LastWriteTime = info.LastWriteTime;
        }

        public FileSystemElementInfo(DriveInfo info)
        {
            Type = PathTypes.Drive;
            Name = info.Name;
            Parent = null;
            FullName = info.Name;
            LastWriteTime = null;
        }
    }

    public class FileSystemElements : List<FileSystemElementInfo>
    {
        public bool IsValid { get; set; }

        public FileSystemElements()
        {
            IsValid = true;
        }

        public FileSystemElements(IEnumerable<FileSystemElementInfo> collection) : base(collection)
        {
            IsValid = true;
        }

        /// <summary>
        /// Single shared empty list that every failure path returns, so all callers receive the
        /// same object.
        /// </summary>
        public static FileSystemElements Invalid = new FileSystemElements {IsValid = false};
    }
}
