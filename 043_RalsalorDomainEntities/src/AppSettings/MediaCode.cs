/*
 * One code string for a media, linked back to that media.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class MediaCode : IMediaCode
    {
        public int Id { get; set; }

        public IMedia Media { get; set; }

        public string Code { get; set; }
    }
}
