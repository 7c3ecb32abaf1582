namespace Ralsalor.Domain.Entities.AppSettings
{
    /// <summary>
    /// FromRow is 1-based, and it, ToRow and MergeRowsNumber may each be null. Nothing here checks
    /// that FromRow does not exceed ToRow or that ColumnCount is positive. TemplateContent and
    /// MarkerTemplateContent are JSON kept as text. MediaDimensionId is a plain key that nothing
    /// here checks.
    /// </summary>
    public class UserDataImportTemplate : IUserDataImportTemplate
    {
        /// <summary>
        /// Primary key.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Template name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Foreign key to <see cref="MediaDimension"/>.
        /// </summary>
        public int MediaDimensionId { get; set; }

        /// <summary>
        /// Imported data template JSON.
        /// </summary>
        public string TemplateContent { get; set; }

        /// <summary>
        /// Marker template JSON.
        /// </summary>
        public string MarkerTemplateContent { get; set; }

        /// <summary>
        /// Column count in the external source.
        /// </summary>
        public int ColumnCount { get; set; }

        /// <summary>
        /// Is the first row of the external source made of column names.
        /// </summary>
        public bool IsColumnNamesInFirstRow { get; set; }

        /// <summary>
        /// Number of rows to merge to single marker in the external source.
        /// </summary>
        public int? MergeRowsNumber { get; set; }

        /// <summary>
        /// Row where data import begins (1-based).
        /// </summary>
        public int? FromRow { get; set; }

        /// <summary>
        /// Last row where data import ends.
        /// </summary>
        public int? ToRow { get; set; }
    }
}
