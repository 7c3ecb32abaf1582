/*
 * Maps a marking mode, which holds only a generated key and its translations.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class MarkingModeMap : ClassMap<MarkingMode>
    {
        public MarkingModeMap()
        {
            Id(x => x.Id).GeneratedBy.Native();
            Proxy<IMarkingMode>();
            // AllDeleteOrphan saves and deletes translations together with the mode, and deletes
            // any translation removed from the list.
            HasMany<MarkingModeTranslation>(x => x.TranslationsList).Cascade.AllDeleteOrphan();
        }
    }
}
