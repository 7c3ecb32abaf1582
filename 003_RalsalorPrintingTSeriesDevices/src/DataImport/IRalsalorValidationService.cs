/*
 * Declares validation of data rows against a settings-area view model or a settings context. The
 * context form returns a pass flag, and GetErrors returns messages.
 */
using System.Collections.Generic;
using Ralsalor.Core.DataImport;

namespace Ralsalor.Printing.TSeriesDevices.DataImport
{
	public interface IRalsalorValidationService
	{
		void Validate(IList<IDataRow> rows, IRalsalorSettingsAreaViewModel settingsAreaViewModel);

		bool Validate(IList<IDataRow> rows, IRalsalorSettingsContext ralsalorSettingsContext);

		IList<string> GetErrors(IList<IDataRow> rows, IRalsalorSettingsContext ralsalorSettingsContext);
	}
}
