using System.IO;

namespace Ralsalor.Core.Wrappers
{
    /// <summary>
    /// Pass-through to System.IO.Path; every exception reaches the caller unchanged.
    /// </summary>
    public class PathWrapper : IPathWrapper
    {
        public char DirectorySeparatorChar => Path.DirectorySeparatorChar;

        public char AltDirectorySeparatorChar => Path.AltDirectorySeparatorChar;

        public string Combine(params string[] paths) => Path.Combine(paths);

        public string GetFullPath(string path) => Path.GetFullPath(path);

        public string GetDirectoryName(string path) => Path.GetDirectoryName(path);

        public string GetFileName(string path) => Path.GetFileName(path);

        public string GetPathRoot(string path) => Path.GetPathRoot(path);

        public string GetRandomFileName() => Path.GetRandomFileName();

        public string GetTempPath() => Path.GetTempPath();

        public string GetTemporaryPath() => GetTempPath();
    }
}
