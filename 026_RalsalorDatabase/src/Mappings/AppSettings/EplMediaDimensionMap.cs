/*
 * Maps the two required columns of the EplMediaDimension subclass, the label margin and the print
 * rotation flag, with IEplMediaDimension as its proxy interface.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class EplMediaDimensionMap : SubclassMap<EplMediaDimension>
    {
        public EplMediaDimensionMap()
        {
            Proxy<IEplMediaDimension>();
            Map(x => x.LabelMargin).Not.Nullable();
            Map(x => x.RotatedOnPrint).Not.Nullable();
        }
    }
}
