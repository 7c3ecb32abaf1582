/*
 * Maps Translation to a table with a native key, a free-text Description and a required
 * many-to-one link to Language.
 */
using System.ComponentModel;
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    /// <summary>
    /// FluentNHibernate mapping for <see cref="Translation"/>.
    /// </summary>
    public class TranslationMap : ClassMap<Translation>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public TranslationMap()
        {
            Id(x => x.Id).GeneratedBy.Native();
            Proxy<ITranslation>();
            Map(x => x.Description);
            // With Cascade.None, saving or deleting a Translation never saves or deletes its
            // Language, so the referenced Language must already be persisted before the
            // Translation is flushed.
            References(x => x.Language).Class<Language>().Not.Nullable().Cascade.None();
        }
    }
}
