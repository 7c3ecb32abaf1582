/*
 * Maps MediaTypeTranslation as a subclass mapping that adds only a reference to its owning
 * MediaType, with IMediaTypeTranslation proxies.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class MediaTypeTranslationMap : SubclassMap<MediaTypeTranslation>
    {
        public MediaTypeTranslationMap()
        {
            Proxy<IMediaTypeTranslation>();

            References<MediaType>(x => x.MediaType);
        }
    }
}
