/*
 * Maps ProgramSettings to its own table with a natively generated key and one Value stored per
 * MasterId/ItemId pair, which must be unique together.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    /// <summary>
    /// FluentNHibernate mapping for <see cref="ProgramSettings"/>.
    /// </summary>
    public class ProgramSettingsMap : ClassMap<ProgramSettings>
    {
        /// <summary>
        /// Every column mapped with this key name joins one composite unique constraint.
        /// </summary>
        private const string UniqueKeyName = "UK_Settings_UniqId";

        /// <summary>
        /// Constructor.
        /// </summary>
        public ProgramSettingsMap()
        {
            Id(x => x.Id).GeneratedBy.Native();
            Proxy<IProgramSettings>();
            // The database rejects a duplicate MasterId/ItemId pair, while either column alone may
            // repeat; for example (1,5) and (1,6) can coexist, but a second (1,5) cannot.
            Map(x => x.MasterId).UniqueKey(UniqueKeyName);
            Map(x => x.ItemId).UniqueKey(UniqueKeyName);
            Map(x => x.Value);
        }
    }
}
