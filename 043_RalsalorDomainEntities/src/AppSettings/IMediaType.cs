/*
 * A media type with a code, a picture, a continuous flag and a marking mode, plus its translations
 * and the dimensions that point back to it.
 */
using System.Collections.Generic;

namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IMediaType
    {
        int Id { get; set; }
        string Code { get; set; }

        IPicture Picture { get; set; }
        bool IsContinous { get; set; }
        IMarkingMode MarkingMode { get; set; }
        IList<IMediaTypeTranslation> Translations { get; set; }
        IList<IMediaDimension> Dimensions { get; set; }
    }
}
