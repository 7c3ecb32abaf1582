/*
 * Names two file log actions, created and saved.
 */
namespace Ralsalor.Cloud.Models
{
    public enum LogAction
    {
        Created,
        Saved
    }
}
