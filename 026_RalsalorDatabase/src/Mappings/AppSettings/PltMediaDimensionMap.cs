/*
 * Maps PltMediaDimension as a subclass mapping with IPltMediaDimension proxies, adding a column
 * count, label margins and offsets, two flags and the height with laminate, all of them required.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class PltMediaDimensionMap : SubclassMap<PltMediaDimension>
    {
        public PltMediaDimensionMap()
        {
            Proxy<IPltMediaDimension>();
            
            Map(x => x.ColumnsCount).Not.Nullable();
            Map(x => x.LabelMarginX).Not.Nullable();
            Map(x => x.LabelMarginY).Not.Nullable();
            Map(x => x.LabelOffsetX).Not.Nullable();
            Map(x => x.LabelOffsetY).Not.Nullable();
            // Neither flag has a schema default, unlike the placement flags in the sibling
            // mappings.
            Map(x => x.IsRotatedOnPrint).Not.Nullable();
            Map(x => x.IsCableLabel).Not.Nullable();
            Map(x => x.HeightWithLaminate).Not.Nullable();
        }
    }
}
