/*
 * Maps a media packaging entity with a generated key, an optional picture and its translations.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class MediaPackagingMap : ClassMap<MediaPackaging>
    {
        public MediaPackagingMap()
        {
            Id(x => x.Id).GeneratedBy.Native();
            Proxy<IMediaPackaging>();
            // No cascade, so the picture must already be saved or be saved separately.
            References(x => x.Picture).Class<Picture>();
            HasMany<MediaPackagingTranslation>(x => x.Translations).Cascade.AllDeleteOrphan();
        }
    }
}
