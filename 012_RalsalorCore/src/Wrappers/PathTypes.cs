namespace Ralsalor.Core.Wrappers
{
    /// <summary>
    /// Kind of entry a file browser lists.
    /// </summary>
    public enum PathTypes
    {
        Drive,
        Directory,
        File
    }
}
