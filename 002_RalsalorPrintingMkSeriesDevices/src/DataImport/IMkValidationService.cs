/*
 * Validates imported rows in two ways: against a settings area view model with no result, or
 * against a settings context, returning a bool.
 */
#region

using System.Collections.Generic;
using Ralsalor.Core.DataImport;

#endregion

namespace Ralsalor.Printing.MkSeriesDevices.DataImport
{
    public interface IMkValidationService
    {
        void Validate(IList<IDataRow> rows, IMkSettingsAreaViewModel settingsAreaViewModel);
        bool Validate(IList<IDataRow> rows, IMkSettingsContext settingsContext);
    }
}
