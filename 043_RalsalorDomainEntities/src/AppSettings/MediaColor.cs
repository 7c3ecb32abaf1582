/*
 * Media color with a background color code, a foreground color code and the media that use it.
 */
using System.Collections.Generic;

namespace Ralsalor.Domain.Entities.AppSettings
{
    public class MediaColor : IMediaColor
    {
        public MediaColor()
        {
            Medias = new List<IMedia>();
        }

        /// <summary>
        /// Marks the color as standard; the parameterless constructor leaves IsStandard false.
        /// </summary>
        public MediaColor(int id, string mediaColorCode, string foregroundColorCode) : this()
        {
            Id = id;
            MediaColorCode = mediaColorCode;
            ForegroundColorCode = foregroundColorCode;
            IsStandard = true;
        }

        public int Id { get; set; }

        public string MediaColorCode { get; set; }

        public string ForegroundColorCode { get; set; }

        public bool IsStandard { get; set; }

        /// <summary>
        /// Created empty in the constructor and never replaced, so media are added in place.
        /// </summary>
        public IList<IMedia> Medias { get; }
    }
}
