/*
 * Declares checks of imported data rows against grid settings, taken from either a settings view
 * model or a settings context.
 */
using Ralsalor.Core.DataImport;
using Ralsalor.Domain.Entities.AppSettings;
using System.Collections.Generic;

namespace Ralsalor.Printing.GridReliant.DataImport
{
    public interface IGridReliantValidationService
    {
        void Validate(IList<IDataRow> rows, IGridReliantSettingsAreaViewModel settingsAreaViewModel);
        /// <summary>
        /// Gives only a pass or fail answer, while GetErrors returns the messages as strings.
        /// </summary>
        bool CheckValidation(IList<IDataRow> rows, IGridReliantSettingsContext settingsContext);
        IList<string> GetErrors(IList<IDataRow> rows, IGridReliantSettingsContext settingsContext, bool isContinuous);
    }
}
