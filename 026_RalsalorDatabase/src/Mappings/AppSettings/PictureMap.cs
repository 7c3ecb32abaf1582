/*
 * Maps Picture to its own table with a natively generated id and a single Data column, loaded
 * lazily through IPicture proxies.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class PictureMap : ClassMap<Picture>
    {
        public PictureMap()
        {
            Id(x => x.Id).GeneratedBy.Native();
            Proxy<IPicture>();

            Map(x => x.Data);
        }
    }
}
