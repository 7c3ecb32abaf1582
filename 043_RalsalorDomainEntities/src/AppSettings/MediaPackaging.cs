/*
 * Packaging entity with a picture and a translation list that is created empty in the constructor
 * and has no setter.
 */
using System.Collections.Generic;

namespace Ralsalor.Domain.Entities.AppSettings
{
    public class MediaPackaging : IMediaPackaging
    {
        public MediaPackaging()
        {
            Translations = new List<IMediaPackagingTranslation>();
        }

        public int Id { get; set; }

        public IPicture Picture { get; set; }

        public IList<IMediaPackagingTranslation> Translations { get; }
    }
}
