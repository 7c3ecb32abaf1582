/*
 * Maps the LadderMediaDimension subclass behind the ILadderMediaDimension proxy: nominal and final
 * diameters plus the marker block geometry, namely height, paper width, sector count, four margins
 * and the horizontal and vertical voids.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class LadderMediaDimensionMap : SubclassMap<LadderMediaDimension>
    {
        public LadderMediaDimensionMap()
        {
            Proxy<ILadderMediaDimension>();
            // Every column is NOT NULL in the generated schema, so the database rejects a row that
            // lacks any of them.
            Map(x => x.DiameterNominal).Not.Nullable();
            Map(x => x.DiameterFinal).Not.Nullable();
            Map(x => x.MarkerBlockHeight).Not.Nullable();
            Map(x => x.MarkerPaperWidth).Not.Nullable();
            Map(x => x.MarkerBlockSectorsCount).Not.Nullable();
            Map(x => x.MarkerBlockMarginTop).Not.Nullable();
            Map(x => x.MarkerBlockMarginBottom).Not.Nullable();
            Map(x => x.MarkerBlockMarginLeft).Not.Nullable();
            Map(x => x.MarkerBlockMarginRight).Not.Nullable();
            Map(x => x.MarkerBlockVoidHorizontal).Not.Nullable();
            Map(x => x.MarkerBlockVoidVertical).Not.Nullable();
        }
    }
}
