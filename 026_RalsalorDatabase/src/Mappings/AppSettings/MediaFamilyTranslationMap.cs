/*
 * Maps MediaFamilyTranslation as a subclass adding only the reference to its media family, the
 * child side of MediaFamilyMap's translation collection.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class MediaFamilyTranslationMap : SubclassMap<MediaFamilyTranslation>
    {
        public MediaFamilyTranslationMap()
        {
            Proxy<IMediaFamilyTranslation>();
            References(x => x.MediaFamily).Class<MediaFamily>();
        }
    }
}
