/*
 * One stored setting value, looked up by a master id and an item id.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IProgramSettings
    {
        int Id { get; set; }
        string MasterId { get; set; }
        string ItemId { get; set; }
        string Value { get; set; }
    }
}
