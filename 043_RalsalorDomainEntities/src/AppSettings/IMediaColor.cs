/*
 * Media and foreground color codes, a standard flag, and a read-only list of the media in this
 * color.
 */
using System.Collections.Generic;

namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IMediaColor
    {
        int Id { get; set; }
        string MediaColorCode { get; set; }
        string ForegroundColorCode { get; set; }
        bool IsStandard { get; set; }
        IList<IMedia> Medias { get; }
    }
}
