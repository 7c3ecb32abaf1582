namespace Ralsalor.Core.Wrappers
{
    /// <summary>
    /// File, directory and path access passed around together.
    /// </summary>
    public interface ILocalStorageWrapper
    {
        IFileWrapper File { get; }

        IPathWrapper Path { get; }

        IDirectoryWrapper Directory { get; }
    }
}
