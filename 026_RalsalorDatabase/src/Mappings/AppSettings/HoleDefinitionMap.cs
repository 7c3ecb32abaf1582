/*
 * Maps a hole definition: required shape and alignment enums, optional border distances, and the
 * plate media dimension it belongs to.
 */
using FluentNHibernate.Mapping;
using MarkOnline.Core.Enums;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class HoleDefinitionMap : ClassMap<HoleDefinition>
    {
        public HoleDefinitionMap()
        {
            Id(x => x.Id).GeneratedBy.Native();
            Proxy<IHoleDefinition>();
            // CustomType with the enum type stores each value by its number rather than its name,
            // so reordering enum members changes the meaning of stored rows.
            Map(x => x.HoleShape).Not.Nullable().CustomType<HoleShape>();
            Map(x => x.VerticalAlign).Not.Nullable().CustomType<HoleAlignVertical>();
            Map(x => x.HorizontalAlign).Not.Nullable().CustomType<HoleAlignHorizontal>();
            Map(x => x.XFromBorder).Nullable();
            Map(x => x.YFromBorder).Nullable();
            References(x => x.PlateMediaDimension).Class<PlateMediaDimension>();
        }
    }
}
