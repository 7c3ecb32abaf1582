using System.Collections.Generic;
using System.IO;

namespace Ralsalor.Core.Wrappers
{
    /// <summary>
    /// Folder and drive access for browsing and checking where files may be written.
    /// </summary>
    public interface IDirectoryWrapper
    {
        string UserDirectory { get; }

        bool Exists(string directory);

        DirectoryInfo CreateDirectory(string path);

        IEnumerable<string> EnumerateFiles(string path, string searchPattern, SearchOption searchOption);

        string GetParent(string directory);

        FileSystemElements GetChildren(string directory, string searchPattern = null);

        bool IsWritable(string directory);
    }
}
