/*
 * Maps the Language entity, a database-generated key with a code and a name, loaded lazily through
 * the ILanguage proxy.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class LanguageMap : ClassMap<Language>
    {
        public LanguageMap()
        {
            Id(x => x.Id).GeneratedBy.Native();
            Proxy<ILanguage>();
            Map(x => x.Code);
            Map(x => x.Name);
        }
    }
}
