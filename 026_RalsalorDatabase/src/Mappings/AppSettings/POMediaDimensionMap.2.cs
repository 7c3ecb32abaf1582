/*
 * Maps PoMediaDimension as a FluentNHibernate subclass, adding three properties and using
 * IPoMediaDimension as its lazy-loading proxy type.
 */
using FluentNHibernate.Mapping;

using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class POMediaDimensionMap : SubclassMap<PoMediaDimension>
    {
        public POMediaDimensionMap()
        {
            Proxy<IPoMediaDimension>();

            // Only CrossSection accepts null; both diameter columns are required.
            this.Map(x => x.CrossSection).Nullable();
            this.Map(x => x.DiameterMax).Not.Nullable();
            this.Map(x => x.DiameterMin).Not.Nullable();
        }
    }
}
