/*
 * A packaging kind with a picture and a read-only list of translations.
 */
using System.Collections.Generic;

namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IMediaPackaging
    {
        int Id { get; set; }
        IPicture Picture { get; set; }

        IList<IMediaPackagingTranslation> Translations { get; }
    }
}
