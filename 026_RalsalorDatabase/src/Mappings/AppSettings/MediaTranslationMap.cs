/*
 * Maps MediaTranslation as a subclass mapping that adds only a reference to its Media, with
 * IMediaTranslation proxies.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class MediaTranslationMap : SubclassMap<MediaTranslation>
    {
        public MediaTranslationMap()
        {
            Proxy<IMediaTranslation>();

            References<Media>(x => x.Media);
        }
    }
}
