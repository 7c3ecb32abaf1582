/*
 * A marking mode holds only an id; devices and media types reference it.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IMarkingMode
    {
        int Id { get; set; }
    }
}
