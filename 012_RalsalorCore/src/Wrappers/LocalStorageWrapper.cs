/*
 * Bundles the file, directory and path wrappers passed in by the caller, so storage code needs one
 * dependency. It adds no behavior.
 */
using Ralsalor.Core.Wrappers;

namespace Ralsalor.Core.Wrappers
{
    public class LocalStorageWrapper : ILocalStorageWrapper
    {
        public LocalStorageWrapper(IFileWrapper fileWrapper, IDirectoryWrapper directoryWrapper, IPathWrapper pathWrapper)
        {
            File = fileWrapper;
            Directory = directoryWrapper;
            Path = pathWrapper;
        }

        public IFileWrapper File { get; }
        public IPathWrapper Path { get; }
        public IDirectoryWrapper Directory { get; }
    }
}
