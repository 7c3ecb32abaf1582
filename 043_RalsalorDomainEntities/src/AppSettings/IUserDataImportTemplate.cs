/*
 * Import settings tied to a media dimension id: template and marker template content, a column
 * count, a header-row flag, and an optional row merge count and row range.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IUserDataImportTemplate
    {
        int Id { get; set; }
        string Name { get; set; }
        int MediaDimensionId { get; set; }
        string TemplateContent { get; set; }
        string MarkerTemplateContent { get; set; }
        int ColumnCount { get; set; }
        bool IsColumnNamesInFirstRow { get; set; }
        int? MergeRowsNumber { get; set; }
        int? FromRow { get; set; }
        int? ToRow { get; set; }
    }
}
