/*
 * Checks the bold setting of imported rows through the base GetErrors, given the bold column
 * index, a test for accepted values, whether values come from a column or from a constant, and a
 * column-title resource. SettingsIndex 5 matches bold's position in the settings context.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.DataImport;
using Ralsalor.Printing.GridReliant.Localization;

namespace Ralsalor.Printing.GridReliant.DataImport.Validators
{
    /// <summary>
    /// Валидатор свойств жирного начертания
    /// </summary>
    public class BoldSettingsValidator : DataImportSettingsValidatorBase, IDataImportSettingsValidator
    {
        /// <inheritdoc cref="IDataImportSettingsValidator.GetErrors" />
        public IList<string> GetErrors(IList<IDataRow> rows, IGridReliantSettingsContext settingsContext)
        {
            // A value is accepted only if it exactly equals one of three localized strings: the
            // true, false and feature settings resources.
            return GetErrors(rows, 
                settingsContext.Bold.ColumnIndex,
                x => new [] {
                    GridReliantLocalization.GetLocalizedString(GridReliantResource.SettingsTrue),
                    GridReliantLocalization.GetLocalizedString(GridReliantResource.SettingsFalse),
                    GridReliantLocalization.GetLocalizedString(GridReliantResource.SettingsFeature) }.Contains(x),
                !settingsContext.Bold.IsConstValue,
                settingsContext.Bold.ConstValue, 
                Resources.SortingColumnBold);
        }

        /// <inheritdoc cref="IDataImportSettingsValidator.SettingsIndex" />
        public override int SettingsIndex => 5;
    }
}
