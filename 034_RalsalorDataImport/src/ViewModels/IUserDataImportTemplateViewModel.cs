/*
 * Read model of one saved import template: its id, name, media dimension, stored template and
 * marker content, column count, header-row flag and row range. IsValid and MarkerTemplateContent
 * are the only settable members.
 */
using Ralsalor.DataImport.ViewModels.Context;
using Ralsalor.DataImport.ViewModels.Steps;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.DataImport.ViewModels
{
    public interface IUserDataImportTemplateViewModel
    {
        bool IsValid { get; set; }
        IUserDataImportTemplate DataImportTemplate { get; }
        int Id { get; }
        string Name { get; }
        int MediaDimensionId { get; }
        string TemplateContent { get; }
        string MarkerTemplateContent { get; set; }
        int ColumnCount { get; }
        bool IsColumnNamesInFirstRow { get; }
        int? MergeRowsNumber { get; }
        int? FromRow { get; }
        int? ToRow { get; }
    }
}
