/*
 * Declares a validator for imported data rows. It says which template and continuous flags it
 * applies to, lists errors against a settings context, and validates a settings area.
 */
using Ralsalor.Core.DataImport;
using System.Collections.Generic;

namespace Ralsalor.Printing.GridReliant.DataImport.Validators
{
	public interface IDataImportSettingsValidator
	{
		bool Applies(bool isTemplate, bool isContinuous);
		IList<string> GetErrors(IList<IDataRow> rows, IGridReliantSettingsContext settingsContext);
		void Validate(IGridReliantSettingsAreaViewModel settingsAreaViewModel, IList<IDataRow> rows);
	}
}
