namespace Ralsalor.Cloud.Models
{
    /// <summary>
    /// ReadWrite (3) includes the Read bit (1).
    /// </summary>
    public enum FileAccessRights
    {
        Read = 1,
        ReadWrite = 3
    }
}
