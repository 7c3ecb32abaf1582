/*
 * Maps MediaPackagingTranslation as a subclass adding only the reference to its packaging, the
 * child side of MediaPackagingMap's translation collection.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class MediaPackagingTranslationMap : SubclassMap<MediaPackagingTranslation>
    {
        public MediaPackagingTranslationMap()
        {
            Proxy<IMediaPackagingTranslation>();
            References(x => x.MediaPackaging).Class<MediaPackaging>();
        }
    }
}
