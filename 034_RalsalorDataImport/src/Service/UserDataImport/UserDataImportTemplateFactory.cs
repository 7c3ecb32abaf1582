/*
 * Turns the current import step into a saveable template. The step's whole import context is
 * serialized into TemplateContent. The connection's marker template, row range, merge count and
 * header-row flag, plus the media dimension id, are copied into separate fields. The column count
 * comes from the first context service that reports support for the step.
 */
using System.Linq;
using Ralsalor.DataImport.ViewModels;
using Ralsalor.Domain.Entities.AppSettings;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.DataImport.ViewModels.Context;
using Ralsalor.DataImport.ViewModels.Steps;

namespace Ralsalor.DataImport.Service.UserDataImport
{
    public class UserDataImportTemplateFactory : IUserDataImportTemplateFactory
    {
        private readonly ISerializer _serializer;
        private readonly IDataImportContextService[] _dataImportContextInfoServices;

        public UserDataImportTemplateFactory(ISerializer serializer, IDataImportContextService[] dataImportContextInfoServices)
        {
            _serializer = serializer;
            _dataImportContextInfoServices = dataImportContextInfoServices;
        }

        public IUserDataImportTemplate CreateFor(IDataImportStepViewModel dataImportStep, string templateName)
        {
            // The import context, connection, media and media dimension are all dereferenced
            // without checks, so a null anywhere along that chain throws here.
            var connection = dataImportStep.DataImportContext.Connection;

            // Services are tried in array order and only the first supporting one is used. If none
            // supports the step, or the array is empty, the column count falls back to 0.
            int columnCount = _dataImportContextInfoServices
                .FirstOrDefault(e => e.IsSupported(dataImportStep))?.CalculateColumnsCount(dataImportStep)
                ?? 0;

            // Only data-table connections carry a header-row flag. For every other connection type
            // the template stores false.
            return new UserDataImportTemplate
            {
                Name = templateName,
                TemplateContent = _serializer.Serialize(dataImportStep.DataImportContext),
                MarkerTemplateContent = connection.MarkingDocumentTemplate,
                MediaDimensionId = dataImportStep.DataImportContext.Media.MediaDimension.Id,
                ColumnCount = columnCount,
                MergeRowsNumber = connection.MergeRowsNumber,
                FromRow = connection.FromRow,
                ToRow = connection.ToRow,
                IsColumnNamesInFirstRow = (connection as IDataTableConnectionViewModel)?.IsColumnNamesInFirstRow ?? false
            };
        }
    }
}
