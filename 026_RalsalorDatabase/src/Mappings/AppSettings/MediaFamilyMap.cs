/*
 * Maps a media family with its image name and translations.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class MediaFamilyMap : ClassMap<MediaFamily>
    {
        public MediaFamilyMap()
        {
            // No generator is named, so the Fluent NHibernate default for the key's type applies.
            Id(x => x.Id);
            Proxy<IMediaFamily>();
            HasMany<MediaFamilyTranslation>(x => x.Translations).Cascade.AllDeleteOrphan();
            Map(x => x.ImageName);
        }
    }
}
