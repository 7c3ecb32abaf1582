/*
 * Maps the media dimension entity: a generated key, code and sizes, optional shape and margin
 * values, an optional category id, and required links to a media type and a sensor.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class MediaDimensionMap : ClassMap<MediaDimension>
    {
        public MediaDimensionMap()
        {
            Id(x => x.Id).GeneratedBy.Native();
            Proxy<IMediaDimension>();
            Map(x => x.MediaHeight);
            Map(x => x.Code);
            Map(x => x.MediaWidth).Nullable();
            Map(x => x.ShapeDescription).Nullable();
            Map(x => x.CornerRadius).Nullable();
            // These defaults only enter the generated column definitions; NHibernate inserts the
            // entity's own values, including null, on each save.
            Map(x => x.MinimalMargin).Nullable().Default("0");
            Map(x => x.DefaultMargin).Nullable().Default("0");
            Map(x => x.MinimalVerticalMargin).Nullable().Default("0");
            Map(x => x.DefaultVerticalMargin).Nullable().Default("0.5");
            Map(x => x.CategoryId).Nullable().Default(null);
            References(x => x.MediaType).Class<MediaType>().Not.Nullable();
            References(x => x.Sensor).Class<Sensor>().Not.Nullable();
        }
    }
}
