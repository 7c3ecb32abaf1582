using System;
using System.IO;

namespace Ralsalor.Core.Helpers
{
    /// <summary>
    /// Abstraction over file-system calls so code that touches files can use a substitute.
    /// </summary>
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
    }
}
