/*
 * Immutable result of a memory space query: per-directory file counts plus memory and storage
 * limits and free amounts, which ParseMemorySpaceInformation passes already scaled by four. The
 * counts list is kept by reference, not copied.
 */
using System.Collections.Generic;

namespace Ralsalor.Printers.TSeries.Responses
{
    public class MemorySpaceInformation
    {
        public MemorySpaceInformation(IList<int> filesInDirs, int memoryLimit, int memoryFree, int storageLimit, int storageFree)
        {
            this.FilesInDirs = filesInDirs;
            this.MemoryLimit = memoryLimit;
            this.MemoryFree = memoryFree;
            this.StorageLimit = storageLimit;
            this.StorageFree = storageFree;
        }

        public IList<int> FilesInDirs { get; }

        public int MemoryLimit { get; }

        public int MemoryFree { get; }

        public int StorageLimit { get; }

        public int StorageFree { get; }
    }
}
