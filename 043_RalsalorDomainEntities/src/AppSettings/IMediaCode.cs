/*
 * An extra code string attached to one media and kept in its Codes list.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IMediaCode
    {
        int Id { get; set; }
        IMedia Media { get; set; }
        string Code { get; set; }
    }
}
