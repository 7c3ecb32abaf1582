/*
 * An update entry with an integer type and a file string.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IUpdates
    {
        int Id { get; set; }
        int UpdateType { get; set; }
        string UpdateFile { get; set; }
    }
}
