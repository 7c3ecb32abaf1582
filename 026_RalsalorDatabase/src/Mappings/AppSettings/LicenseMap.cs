/*
 * Maps the License entity with its last date, license identifier and machine identifier.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class LicenseMap : ClassMap<License>
    {
        public LicenseMap()
        {
            // Assigned: the code must set Id before saving, because nothing generates it.
            Id(x => x.Id).GeneratedBy.Assigned();
            Proxy<ILicense>();
            Map(x => x.LastDateTime);
            Map(x => x.LicenseId);
            Map(x => x.MachineId);
        }
    }
}
