/*
 * Maps Updates to a table with a natively generated key and two columns, UpdateFile and
 * UpdateType, that have no nullability rules.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    /// <summary>
    /// FluentNHibernate mapping for <see cref="Updates"/>.
    /// </summary>
    public class UpdatesMap : ClassMap<Updates>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public UpdatesMap()
        {
            // Native lets the configured dialect choose the identity generator, so the database
            // assigns the key on insert.
            Id(x => x.Id).GeneratedBy.Native();
            Proxy<IUpdates>();
            Map(x => x.UpdateFile);
            Map(x => x.UpdateType);
        }
    }
}
