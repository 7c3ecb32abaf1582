/*
 * Checks the alignment setting of imported rows by passing the base GetErrors the alignment column
 * index, a test for accepted values, whether values come from a column rather than a constant, the
 * constant value and a column-title resource. SettingsIndex 4 matches alignment's position in the
 * settings context.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.DataImport;
using Ralsalor.Printing.GridReliant.Localization;

namespace Ralsalor.Printing.GridReliant.DataImport.Validators
{
    /// <summary>
    /// Валидатор свойств горизонтального выравнивания
    /// </summary>
    public class AlignmentSettingsValidator : DataImportSettingsValidatorBase, IDataImportSettingsValidator
    {
        /// <inheritdoc cref="IDataImportSettingsValidator.GetErrors" />
        public IList<string> GetErrors(IList<IDataRow> rows, IGridReliantSettingsContext settingsContext)
        {
            // A value is accepted only if it equals one of the localized names for left, center,
            // right or justify. The comparison is exact, and the array is rebuilt each time the
            // test runs.
            return GetErrors(rows, 
                settingsContext.Alignment.ColumnIndex,
                x => new [] {
                    GridReliantLocalization.GetLocalizedString(GridReliantResource.SettingsAlignmentLeft),
                    GridReliantLocalization.GetLocalizedString(GridReliantResource.SettingsAlignmentCenter),
                    GridReliantLocalization.GetLocalizedString(GridReliantResource.SettingsAlignmentRight),
                    GridReliantLocalization.GetLocalizedString(GridReliantResource.SettingsAlignmentJustify) }.Contains(x),
                !settingsContext.Alignment.IsConstValue,
                settingsContext.Alignment.ConstValue, 
                Resources.SortingColumnAlignment);
        }

        /// <inheritdoc cref="IDataImportSettingsValidator.SettingsIndex" />
        public override int SettingsIndex => 4;
    }
}
