/*
 * Maps MediaTemplate to a table with a required dimension id, device id, name and template text,
 * loaded through IMediaTemplate proxies.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class MediaTemplateMap : ClassMap<MediaTemplate>
    {
        /// <summary>
        /// All three columns that use this name form one composite constraint, so a name can repeat
        /// only under a different dimension and device pair.
        /// </summary>
        private const string UniqueKeyName = "UK_MediaDimensionId_DeviceId_Name";
        

        public MediaTemplateMap()
        {
            Proxy<IMediaTemplate>();

            Id(x => x.Id);
            Map(x => x.MediaDimensionId).Not.Nullable().UniqueKey(UniqueKeyName);
            Map(x => x.DeviceId).Not.Nullable().UniqueKey(UniqueKeyName);
            Map(x => x.Name).Not.Nullable().UniqueKey(UniqueKeyName);
            Map(x => x.Template).Not.Nullable();
        }
    }
}
