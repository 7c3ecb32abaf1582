/*
 * Validates the font family setting. GetErrors accepts any value found in
 * FontSettings.GetFontNamesList(), and every value passes when the setting is a constant equal to
 * "1". The inherited Validate checks Settings[2] against its value options.
 */
using Ralsalor.Core.DataImport;
using Ralsalor.Printing.GridReliant.Properties;
using System.Collections.Generic;

namespace Ralsalor.Printing.GridReliant.DataImport.Validators
{
    public class FontFamilySettingsValidator : DataImportSettingsValidatorBase, IDataImportSettingsValidator
    {
        public IList<string> GetErrors(IList<IDataRow> rows, IGridReliantSettingsContext settingsContext)
        {
            // The name list is fetched once per call and shared by every row check.
            var fonts = FontSettings.GetFontNamesList();
            return GetErrors(rows,
                settingsContext.FontFamily.ColumnIndex,
                e => fonts.Contains(e) || (settingsContext.FontFamily.IsConstValue && settingsContext.FontFamily.ConstValue == "1"),
                !settingsContext.FontFamily.IsConstValue,
                settingsContext.FontFamily.ConstValue,
                Resources.FontFamilySettingsHeading);
        }

        public override int SettingsIndex => 2;
    }
}
