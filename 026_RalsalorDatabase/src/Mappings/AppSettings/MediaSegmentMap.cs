/*
 * Maps MediaSegment to its table, loaded lazily through IMediaSegment proxies, with a required
 * ordering number, value, marker area, disabled flag and owning dimension.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class MediaSegmentMap : ClassMap<MediaSegment>
    {
        private const string UniqueKeyName = "UK_MediaDimension_Segment";


        public MediaSegmentMap()
        {
            Proxy<IMediaSegment>();

            Id(x => x.Id);
            Map(x => x.OrderingNumber).Not.Nullable().UniqueKey(UniqueKeyName);
            Map(x => x.Value).Not.Nullable();
            Map(x => x.MarkerArea).Not.Nullable().Default("0");
            Map(x => x.IsDisabled).Not.Nullable().Default("0");
            // Shares UniqueKeyName with OrderingNumber, so the schema rejects two segments of one
            // dimension that have the same ordering number.
            References<ComplexMediaDimension>(x => x.MediaDimension).Not.Nullable().UniqueKey(UniqueKeyName);
        }
    }
}
