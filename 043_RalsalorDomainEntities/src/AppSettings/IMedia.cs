/*
 * A media item with its catalogue flags, finish, color, family, dimension, picture, translations
 * and codes, linked both ways to devices and tagged with the apps that support it.
 */
using System.Collections.Generic;

namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IMedia
    {
        int Id { get; set; }
        string Code { get; }
        int GidNumber { get; set; }
        bool IsStandard { get; set; }
        bool HalogenFree { get; set; }
        string ImageName { get; set; }
        ColorFinish Finish { get; set; }

        IMediaColor Color { get; set; }
        IMediaFamily Family { get; set; }
        IMediaDimension MediaDimension { get; set; }
        IPicture Picture { get; set; }
        IList<IDevice> Devices { get; set; }
        IList<IMediaTranslation> Translations { get; set; }
        IList<IMediaCode> Codes { get; set; }
        /// <summary>
        /// A flags value, so one media can be marked for several apps at once, such as 1 | 4 = 5.
        /// </summary>
        SupportedApp SupportedApp { get; set; }
    }

    /// <summary>
    /// Surface finish of a media; None is zero, so it is the value of an unset field.
    /// </summary>
    public enum ColorFinish
    {
        None = 0,
        Gloss = 1,
        Matt = 2
    }
}
