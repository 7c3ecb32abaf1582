using Ralsalor.Core.DataImport;
using Ralsalor.Domain.Entities.AppSettings;
using System.Collections.Generic;

namespace Ralsalor.Printing.MelsaRel.DataImport
{
    public interface IMelsaRelValidationService
    {
        void Validate(IList<IDataRow> rows, IMelsaRelSettingsAreaViewModel settingsAreaViewModel);
        /// <summary>
        /// Validates against a settings context, while Validate works through the settings area
        /// view model; isContinuous changes which errors GetErrors reports.
        /// </summary>
        bool CheckValidation(IList<IDataRow> rows, IMelsaRelSettingsContext settingsContext);
        IList<string> GetErrors(IList<IDataRow> rows, IMelsaRelSettingsContext settingsContext, bool isContinuous);
    }
}
