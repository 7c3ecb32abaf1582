/*
 * A named template string for one pair of media dimension id and device id.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IMediaTemplate
    {
        int Id { get; set; }
        int MediaDimensionId { get; set; }
        int DeviceId { get; set; }
        string Name { get; set; }
        string Template { get; set; }
    }
}
