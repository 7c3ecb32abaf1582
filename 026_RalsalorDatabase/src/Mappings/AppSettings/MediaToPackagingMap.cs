/*
 * Maps the link between a media dimension and a media packaging, with a marker quantity, as its
 * own entity with a natively generated id.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class MediaToPackagingMap : ClassMap<MediaToPackaging>
    {
        private const string UniqueKeyName = "UK_MediaDimension_MediaPackaging";


        public MediaToPackagingMap()
        {
            Id(x => x.Id).GeneratedBy.Native();
            Proxy<IMediaToPackaging>();

            // Both references share one unique key, so the same dimension and packaging pair
            // cannot be stored twice.
            References<MediaDimension>(x => x.MediaDimension).UniqueKey(UniqueKeyName);
            References<MediaPackaging>(x => x.MediaPackaging).UniqueKey(UniqueKeyName);
            Map(x => x.MarkersQty);
        }
    }
}
