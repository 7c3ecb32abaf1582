/*
 * Stores an update file string with an integer update type.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class Updates : IUpdates
    {
        public int Id { get; set; }

        public int UpdateType { get; set; }

        public string UpdateFile { get; set; }
    }
}
