/*
 * Maps UserDataImportTemplate: a name unique within each media dimension, the template and marker
 * template contents, and the column count and row range settings stored beside them.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    /// <summary>
    /// FluentNHibernate mapping for <see cref="UserDataImportTemplate"/>.
    /// </summary>
    public class UserDataImportTemplateMap : ClassMap<UserDataImportTemplate>
    {
        private const string UniqueKeyName = "UK_Settings_UniqId";

        /// <summary>
        /// Constructor.
        /// </summary>
        public UserDataImportTemplateMap()
        {
            Id(x => x.Id).GeneratedBy.Native();
            Proxy<IUserDataImportTemplate>();
            // MediaDimensionId and Name share one composite unique key, so two templates may use
            // the same name only under different MediaDimensionId values.
            Map(x => x.MediaDimensionId).UniqueKey(UniqueKeyName);
            // Name is the only column here declared NOT NULL; the unique key alone would not
            // require a value.
            Map(x => x.Name).UniqueKey(UniqueKeyName).Not.Nullable();
            Map(x => x.TemplateContent);
            Map(x => x.MarkerTemplateContent);
            Map(x => x.ColumnCount);
            Map(x => x.IsColumnNamesInFirstRow);
            Map(x => x.FromRow);
            Map(x => x.ToRow);
            Map(x => x.MergeRowsNumber);
        }
    }
}
