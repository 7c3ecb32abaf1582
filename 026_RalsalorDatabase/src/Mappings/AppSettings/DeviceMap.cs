/*
 * Maps the Device entity with a database-generated key, its marking mode and the media it can use.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class DeviceMap : ClassMap<Device>
    {
        public DeviceMap()
        {
            Id(x => x.Id).GeneratedBy.Native();
            Proxy<IDevice>();
            Map(x => x.Code);
            Map(x => x.ImageName);
            References(x => x.MarkingMode).Class<MarkingMode>();
            // Many-to-many through a join table; MediaMap declares the matching collection from
            // the Media side.
            HasManyToMany<Media>(x => x.Medias);
        }
    }
}
