using System.IO;
using Ralsalor.Core.Wrappers;

namespace Ralsalor.Business.Service
{
    /// <summary>
    /// File operations of the project opening, over the file and path wrappers.
    /// </summary>
    public class FileServiceFacade : IFileServiceFacade
    {
        private readonly IFileWrapper _fileWrapper;

        private readonly IPathWrapper _pathWrapper;

        public FileServiceFacade(IFileWrapper fileWrapper, IPathWrapper pathWrapper)
        {
            _fileWrapper = fileWrapper;
            _pathWrapper = pathWrapper;
        }

        /// <summary>
        /// Copies the file into the temporary folder, replacing an earlier copy of the same name,
        /// and clears the read-only flag of the copy.
        /// </summary>
        public string CopyWithoutReadOnlyAttribute(string fileName)
        {
            var copyPath = _pathWrapper.Combine(_pathWrapper.GetTempPath(), _pathWrapper.GetFileName(fileName));
            _fileWrapper.Copy(fileName, copyPath, true);
            _fileWrapper.SetAttributes(copyPath, _fileWrapper.GetAttributes(copyPath) & ~FileAttributes.ReadOnly);
            return copyPath;
        }

        public Stream Create(string path, int bufferSize, FileOptions options) => _fileWrapper.Create(path, bufferSize, options);

        /// <summary>
        /// Replaces an earlier file of the destination name, such as the backup of a conversion
        /// made before.
        /// </summary>
        public void Copy(string sourceFileName, string destinationFileName) => _fileWrapper.Copy(sourceFileName, destinationFileName, true);
    }
}
