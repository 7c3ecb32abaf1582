/*
 * Stores one setting value as a string, keyed by a master id and an item id.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class ProgramSettings : IProgramSettings
    {
        public int Id { get; set; }

        public string MasterId { get; set; }

        public string ItemId { get; set; }

        public string Value { get; set; }
    }
}
