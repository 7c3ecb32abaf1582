namespace Ralsalor.Cloud.Models
{
    /// <summary>
    /// Write (3) includes the Read bit (1).
    /// </summary>
    public enum FileAccessRights
    {
        Read = 1,
        Write = 3
    }
}
