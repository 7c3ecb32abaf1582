using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    /// <summary>
    /// FluentNHibernate mapping for <see cref="Sensor"/>.
    /// </summary>
    public class SensorMap : ClassMap<Sensor>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public SensorMap()
        {
            Id(x => x.Id).GeneratedBy.Native();
            Proxy<ISensor>();
            // Name is required, so saving a sensor with a null name fails at the database.
            Map(x=> x.Name).Not.Nullable();
        }
    }
}
