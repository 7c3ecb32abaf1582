/*
 * Maps PaMediaDimension as a subclass mapping with IPaMediaDimension proxies, adding a required
 * minimum and maximum diameter and a required minimum and maximum cross section.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class PaMediaDimensionMap : SubclassMap<PaMediaDimension>
    {
        public PaMediaDimensionMap()
        {
            Proxy<IPaMediaDimension>();
            
            Map(x => x.DiameterMax).Not.Nullable();
            Map(x => x.DiameterMin).Not.Nullable();
            
            Map(x => x.CrossSectionMin).Not.Nullable();
            Map(x => x.CrossSectionMax).Not.Nullable();
        }
    }
}
