/*
 * Maps PlateMediaDimension as a subclass mapping with IPlateMediaDimension proxies, adding
 * material, plate, hole and mounting settings, corner and edge sizes, vertical margins and owned
 * hole definitions.
 */
using FluentNHibernate.Mapping;
using MarkOnline.Core.Enums;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class PlateMediaDimensionMap : SubclassMap<PlateMediaDimension>
    {
        public PlateMediaDimensionMap()
        {
            Proxy<IPlateMediaDimension>();

            // CustomType with the enum type stores the value as its underlying number instead of
            // the enum name, and the other enum columns below do the same.
            Map(x => x.MaterialType).Not.Nullable().CustomType<MaterialType>();
            Map(x => x.MaterialThickness).Not.Nullable();

            Map(x => x.PlateType).Not.Nullable().CustomType<PlateType>();
            Map(x => x.HoleType).Not.Nullable().CustomType<HoleType>();
            Map(x => x.HoleSize).Not.Nullable();
            Map(x => x.MountingType).Not.Nullable().CustomType<MountingType>();

            Map(x => x.RoundedCornersRadius).Not.Nullable();
            Map(x => x.BevelledEdgesMargin).Not.Nullable();

            Map(x => x.MinimalMarginVertical).Not.Nullable();
            Map(x => x.DefaultMarginVertical).Not.Nullable();

            // Inverse leaves the key to each hole definition, and AllDeleteOrphan deletes any
            // definition removed from the list.
            HasMany<HoleDefinition>(x => x.HoleDefinitions).Inverse().Cascade.AllDeleteOrphan();
        }
    }
}
