/*
 * Maps MarkerData to a required binary Key, a Marker reference, a required Value and a required
 * MetaData column.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Database.Mappings
{
    public class MarkerDataMap : ClassMap<MarkerData>
    {
        private const int MaxLength = 10000;

        public MarkerDataMap()
        {
            Id(x => x.Id);
            Proxy<IMarkerData>();

            // BinaryGuidConverter writes Key as a 16-byte blob and reads it back as a Guid.
            Map(x => x.Key).Not.Nullable().CustomType<BinaryGuidConverter>();
            References(x => x.Marker).Class<Marker>();
            Map(x => x.Value).Not.Nullable().Length(MaxLength);
            // The "[]" default is the same one MarkerDataMetaDataColumnRepairer gives the column
            // in older files.
            Map(x => x.MetaData).Not.Nullable().Default("[]");
        }
    }
}
