/*
 * Describes a recently opened file; only LastOpened is writable through it.
 */
using System;

namespace Ralsalor.Database.Core.Files
{
    public interface IRecentFile
    {
        string Name { get; }
        string Directory { get; }
        string FullName { get; }
        DateTime LastOpened { get; set; }
    }
}
