/*
 * Maps MarkingModeTranslation as a subclass whose only added column is the reference back to its
 * marking mode, the child side of MarkingModeMap's translation list.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class MarkingModeTranslationMap : SubclassMap<MarkingModeTranslation>
    {
        public MarkingModeTranslationMap()
        {
            Proxy<IMarkingModeTranslation>();
            References(x => x.MarkingMode).Class<MarkingMode>();
        }
    }
}
