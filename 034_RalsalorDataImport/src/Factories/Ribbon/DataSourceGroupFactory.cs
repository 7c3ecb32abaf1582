/*
 * Builds the ribbon group that opens the data-source import wizards. It reads four commands from
 * the injected command service, wraps each in a large ribbon button that has a localized caption
 * and an icon path, and puts the four buttons under a localized group name with its own icon. The
 * buttons appear in the order they are passed: CSV, Excel, text, Winsign.
 */
using Ralsalor.Core.ViewModels;
using Ralsalor.DataImport.Properties;
using Ralsalor.DataImport.Service;

namespace Ralsalor.DataImport.Factories.Ribbon
{
    public class DataSourceGroupFactory : IDataSourceGroupFactory
    {
        private readonly IOpenDataSourceImportWizardCommandService _openDataSourceImportWizardCommandService;

        public DataSourceGroupFactory(IOpenDataSourceImportWizardCommandService openDataSourceImportWizardCommandService)
        {
            _openDataSourceImportWizardCommandService = openDataSourceImportWizardCommandService;
        }

        public  RibbonGroupViewModel CreateOpenDataSourceRibbonGroup()
        {
            // The commands are read from the service on every call, so each call builds new button
            // view models around whatever command instances the service returns at that time.
            var openCsv = _openDataSourceImportWizardCommandService.OpenCsvFileCommand;
            var openExcel = _openDataSourceImportWizardCommandService.OpenExcelFileCommand;
            var openText = _openDataSourceImportWizardCommandService.OpenTextCommand;
            var winsign = _openDataSourceImportWizardCommandService.OpenWinsignFileCommand;

            // The icon is named by an assembly;component resource path into Ralsalor.Core, which
            // is resolved at run time rather than checked at build time.
            var openCsvFileRibbonButton = new RibbonButtonViewModel(
                Resources.OpenCsvFileRibbonButtonName,
                Telerik.Windows.Controls.RibbonView.ButtonSize.Large,
				"Ralsalor.Core;component/Images/16x16/Add.png",
                openCsv);

            var openExcelFileRibbonButton = new RibbonButtonViewModel(
               Resources.OpenExcelFileRibbonButtonName,
               Telerik.Windows.Controls.RibbonView.ButtonSize.Large,
               "Ralsalor.Core;component/Images/16x16/AddRow.png",
               openExcel);

            // The text and Winsign buttons share the same icon path, so only their captions tell
            // them apart.
            var openTextRibbonButton = new RibbonButtonViewModel(
               Resources.OpenTextRibbonButtonName,
               Telerik.Windows.Controls.RibbonView.ButtonSize.Large,
               "Ralsalor.Core;component/Images/16x16/CalendarProperties.png",
               openText);

            var winsignRibbonButton = new RibbonButtonViewModel(
               Resources.OpenWinsignRibbonButtonName,
               Telerik.Windows.Controls.RibbonView.ButtonSize.Large,
               "Ralsalor.Core;component/Images/16x16/CalendarProperties.png",
               winsign);

            // The group icon comes from the 32x32 image folder, while every button uses one from
            // the 16x16 folder.
            return new RibbonGroupViewModel(
                Resources.OpenDataSourceRibbonGroupName,
				"Ralsalor.Core;component/Images/32x32/Output.png",
                openCsvFileRibbonButton,
                openExcelFileRibbonButton,
                openTextRibbonButton,
                winsignRibbonButton);
        }
    }
}
