namespace Ralsalor.Core.Wrappers
{
    /// <summary>
    /// Path string operations and temporary names, as System.IO.Path gives them.
    /// </summary>
    public interface IPathWrapper
    {
        char DirectorySeparatorChar { get; }

        char AltDirectorySeparatorChar { get; }

        string Combine(params string[] paths);

        string GetFullPath(string path);

        string GetDirectoryName(string path);

        string GetFileName(string path);

        string GetPathRoot(string path);

        string GetRandomFileName();

        string GetTempPath();

        /// <summary>
        /// The same folder as GetTempPath.
        /// </summary>
        string GetTemporaryPath();
    }
}
