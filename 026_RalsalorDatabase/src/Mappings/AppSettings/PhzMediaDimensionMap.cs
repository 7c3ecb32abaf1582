/*
 * Maps PhzMediaDimension as a subclass mapping with IPhzMediaDimension proxies, adding two
 * required diameters and a required thickness.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class PhzMediaDimensionMap : SubclassMap<PhzMediaDimension>
    {
        public PhzMediaDimensionMap()
        {
            Proxy<IPhzMediaDimension>();
            
            Map(x => x.DiameterNominal).Not.Nullable(); //номинальный внешний диаметр
            Map(x => x.DiameterFinal).Not.Nullable(); //рабочий внешний диаметр

            // Thickness is required like both diameters and has no schema default.
            Map(x => x.Thickness).Not.Nullable();
        }
    }
}
