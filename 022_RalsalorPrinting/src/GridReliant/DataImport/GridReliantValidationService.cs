/*
 * Runs the injected settings validators over imported data rows in three ways. Validate hands the
 * view model and rows to every validator, but only when there are editable components and a full
 * set of settings. CheckValidation reports whether no validator finds any error. GetErrors gathers
 * at most one message from each validator that applies.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.DataImport;
using Ralsalor.Printing.GridReliant.DataImport.Validators;

namespace Ralsalor.Printing.GridReliant.DataImport
{
    /// <summary>
    /// Сервис проверок компонент, применяемый в окне ввода данных
    /// </summary>
    public class GridReliantValidationService : IGridReliantValidationService
    {
        /// <summary>
        /// Matches the ten positional entries that the settings context expects.
        /// </summary>
        private const int SettingsCount = 10;

        private readonly IDataImportSettingsValidator[] _dataImportSettingsValidators = null;

        /// <summary>
        /// Конструктор
        /// </summary>
        public GridReliantValidationService(
            IDataImportSettingsValidator[] dataImportSettingsValidators)
        {
            _dataImportSettingsValidators = dataImportSettingsValidators;
        }

        /// <inheritdoc cref="IGridReliantValidationService.Validate" />
        public void Validate(IList<IDataRow> rows, IGridReliantSettingsAreaViewModel settingsAreaViewModel)
        {
            var editableComponents = settingsAreaViewModel.EditableComponents;
            var settings = settingsAreaViewModel.Settings;

            // Skips validation when nothing is editable or the settings list is not exactly ten
            // long, since the validators read settings by fixed position.
            if (editableComponents.Count == 0 || settings.Count != SettingsCount)
                return;
            
            foreach (var validator in _dataImportSettingsValidators)
            {
                validator.Validate(settingsAreaViewModel, rows);
            }
        }

        /// <inheritdoc cref="IGridReliantValidationService.CheckValidation" />
        public bool CheckValidation(IList<IDataRow> rows, IGridReliantSettingsContext settingsContext)
        {
            // All stops at the first validator that returns errors, and it returns true when there
            // are no validators.
            return _dataImportSettingsValidators.All(x => x.GetErrors(rows,
                settingsContext).Count <= 0);
        }

        /// <inheritdoc cref="IGridReliantValidationService.GetErrors" />
        public IList<string> GetErrors(IList<IDataRow> rows, IGridReliantSettingsContext settingsContext,
            bool isContinuous)
        {
            var errors = new List<string>();
            foreach (var dataValidator in _dataImportSettingsValidators)
            {
                // The first argument is always true here; only isContinuous varies between calls.
                if (dataValidator.Applies(true, isContinuous))
                {
                    // Only the first message from each validator is kept; FirstOrDefault adds null
                    // when that validator has none.
                    errors.Add(dataValidator.GetErrors(rows, settingsContext).FirstOrDefault());
                }
            }

            // Drops the nulls added for validators with no errors, so an empty list means no
            // errors.
            errors.RemoveAll(e => e == null);

            return errors;
        }
    }
}
