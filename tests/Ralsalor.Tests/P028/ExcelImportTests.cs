/*
 * Drives the three-step spreadsheet wizard end to end. Two .xlsx files are written with ClosedXML
 * into a per-instance temp folder, and the load, grouping and mapping step view models are built
 * by hand over the program's reader and storage wrappers. Their commands then run in the order a
 * user would take. Interaction supplies each file path, InlineTasks makes every command finish
 * before Execute returns, and a ProjectOpenedEvent subscription captures the path of the project
 * the wizard writes. The test reads that file back through the cloud adapter and checks documents,
 * media, marker texts and printer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using Norbeza.Cloud.Utilities.Services;
using Norbeza.Infrastructure.Serializers;
using Prism.Events;
using Ralsalor.Authorization.Services;
using Ralsalor.Business.Events;
using Ralsalor.Business.Model.Connection;
using Ralsalor.Business.Service.DataReaders;
using Ralsalor.Cloud.Installers;
using Ralsalor.Cloud.Services;
using Ralsalor.Core;
using Ralsalor.Core.Wrappers;
using Ralsalor.DataImport.Service;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Ribbon.Factories;
using Ralsalor.Ribbon.Services;
using Ralsalor.Ribbon.ViewModels.NewDocument;
using Unity;
using Xunit;

namespace Ralsalor.Tests.P028
{
    /// <summary>
    /// The spreadsheet wizard as the installer joins its steps, over a real .xlsx, the program's
    /// spreadsheet reader, 034's cell splitter and 007's cloud adapter that writes the temporary
    /// project the wizard then opens.
    /// </summary>
    public class ExcelImportTests : IDisposable
    {
        /// <summary>
        /// A new "p028-" folder for each test instance; the input workbooks and the exported map
        /// are all written into it.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "p028-" + Guid.NewGuid().ToString("N"));
        private readonly ILocalStorageWrapper _storage = new LocalStorageWrapper(new FileWrapper(), new DirectoryWrapper(), new PathWrapper());

        public ExcelImportTests() => Directory.CreateDirectory(_folder);

        public void Dispose() => Directory.Delete(_folder, true);

        [Fact]
        public void SpreadsheetWithAMediaMap_BecomesAProjectWithADocumentPerGroupAndMedium()
        {
            // Header row, then four data rows: Box1 has L1 and L2 of type A size 5 and L3 of type
            // B size 9; Box2 has only L4.
            var sheet = Workbook("orders.xlsx", "Orders",
                new[] { "Group", "Type", "Size", "Text" },
                new[] { "Box1", "A", "5", "L1" }, new[] { "Box1", "A", "5", "L2" },
                new[] { "Box1", "B", "9", "L3" }, new[] { "Box2", "A", "5", "L4" });
            // Map descriptors are type and size joined by a bar, matching the two columns chosen
            // in step 2: type A with size 5 gives A|5.
            var map = Workbook("map.xlsx", "Lookup",
                new[] { "Descriptor", "Device", "Media" }, new[] { "A|5", "P25", "M1" }, new[] { "B|9", "P25", "M2" });

            var events = new EventAggregator();
            var interaction = new Interaction(events);
            var excel = new ExcelDataService(new ExcelReaderFactoryWrapper());
            var container = CloudContainer();
            var load = new NewDocumentWithExcelFileImportLoadFileStepViewModel(events, interaction, excel, _storage, new FilterableColumnsViewModelFactory(events));
            var grouping = new NewDocumentWithExcelFileImportGroupingStepViewModel(events);
            var mapping = new NewDocumentWithExcelFileImportMappingStepViewModel(events,
                new ExcelBasedMediaMapImportExportService(interaction, excel, _storage, () => new XLWorkbook()));
            var factory = new ExcelBasedProjectFactory(new NewDocumentTests.Navigator(),
                new ClipboardExcelDataProcessor(new RegionalizationInfoWrapper()), container.Resolve<ISerializer>(), new PathWrapper());
            var wizard = new NewDocumentWithExcelFileImportViewModel(new INewDocumentWithExcelFileImportStepViewModel[] { mapping, grouping, load },
                new ExcelBasedProjectService(container.Resolve<ICloudAdapter>(), _storage, factory), events, new InlineTasks());
            // Two media, M1 with id 1 and M2 with id 2, both on the T1000 printer code, so Catalog
            // hands both the same device object.
            wizard.Initialize(new List<IMedia> { Catalog.Medium(1, "M1", 1, 1, PrintersCodes.T1000), Catalog.Medium(2, "M2", 2, 1, PrintersCodes.T1000) });
            string opened = null;
            // Prism delivers events on the publishing thread by default, which together with
            // InlineTasks sets this before CreateNewDocumentCommand.Execute returns.
            events.GetEvent<ProjectOpenedEvent>().Subscribe(e => opened = e.FilePath);

            // Step 1: the sheet, its first row as names, and only the rows of group Box1.
            interaction.FileToSelect = sheet;
            load.SelectFileCommand.Execute();
            // Set after the file is loaded, so the header row is used as column names rather than
            // data.
            load.IsColumnNameInFirstRow = true;
            // Column 0 holds Group; the cast gives access to its filter values.
            var groups = (FilterableColumnViewModel) load.Columns.Columns[0];
            groups.FilterValues.Single(e => e.Value == "Box1").IsSelected = true;
            groups.ApplyCommand.Execute();
            // Three rows remain after the filter: L1, L2 and L3 of Box1.
            Assert.Equal(3, load.PreviewRows.Count);
            wizard.GoToNextStepCommand.Execute();

            // Step 2: documents by group, media by type and size, marker text from the last column.
            grouping.ColumnIndexForDocumentGrouping = 0;
            grouping.ColumnIndexForMarkerContent = 3;
            // Columns 1 and 2, Type and Size, together form the medium description of each row.
            grouping.AddToMediaSelectionDescriptorCommand.Execute(1);
            grouping.AddToMediaSelectionDescriptorCommand.Execute(2);
            Assert.True(wizard.GoToNextStepCommand.CanExecute());
            wizard.GoToNextStepCommand.Execute();

            // Step 3: the media map read from a spreadsheet maps both descriptions.
            Assert.False(wizard.CreateNewDocumentCommand.CanExecute());
            interaction.FileToSelect = map;
            mapping.ImportMapCommand.Execute();
            Assert.True(wizard.CreateNewDocumentCommand.CanExecute());

            // The map exports as it was read: description, printer and medium code.
            interaction.FileToSelect = Path.Combine(_folder, "exported.xlsx");
            mapping.ExportMapCommand.Execute();
            using (var exported = File.OpenRead(interaction.FileToSelect))
            {
                // The exported Lookup sheet is read back; Skip(1) drops its header row, and each
                // row's values are joined by spaces and sorted before comparing.
                Assert.Equal(new[] { "A|5 P25 M1", "B|9 P25 M2" }, excel.GetSingleSheetDataFor(exported, "Lookup").Data.Skip(1)
                    .Select(e => string.Join(" ", e.RowData)).OrderBy(e => e));
            }

            wizard.CreateNewDocumentCommand.Execute();

            // The file the wizard opened is read through the same cloud adapter and then deleted
            // directly, since Dispose removes only the test folder.
            var project = container.Resolve<ICloudAdapter>().ConvertRawToRalsalor(File.ReadAllBytes(opened));
            File.Delete(opened);
            // One document per group and description: Box1_A|5 gets medium 1 with markers L1 and
            // L2, and Box1_B|9 gets medium 2 with L3; Box2 was filtered out in step 1.
            Assert.Equal(new[] { "Box1_A|5: 1 L1 L2", "Box1_B|9: 2 L3" }, project.Documents.OrderBy(e => e.Name)
                .Select(d => $"{d.Name}: {d.MediaId} " + string.Join(" ", d.Markers.OrderBy(m => m.OrderingNumber).Select(m => m.Data.Single().Value))));
            // Every document carries the T1000 device id that both media were built with.
            Assert.All(project.Documents, d => Assert.Equal(PrintersCodes.T1000, d.DeviceId));
        }

        /// <summary>
        /// ClosedXML numbers cells from 1, so rows[r][c] goes to row r + 1, column c + 1, and the
        /// first array becomes the sheet's top row.
        /// </summary>
        private string Workbook(string name, string sheetName, params string[][] rows)
        {
            var path = Path.Combine(_folder, name);
            using (var workbook = new XLWorkbook())
            {
                var sheet = workbook.Worksheets.Add(sheetName);
                for (var row = 0; row < rows.Length; row++)
                    for (var column = 0; column < rows[row].Length; column++)
                        sheet.Cell(row + 1, column + 1).Value = rows[row][column];
                workbook.SaveAs(path);
            }

            return path;
        }

        /// <summary>007's installer with the serializer the program registers; no cloud server is called.</summary>
        private static IUnityContainer CloudContainer()
        {
            var container = new UnityContainer();
            container.AddExtension(new CloudInstaller());
            container.RegisterSingleton<ISerializationMappings, SerializationMappings>();
            container.RegisterSingleton<ISerializer, Serializer>();
            container.RegisterType<Ralsalor.Core.Builders.IMd5HashBuilder, Ralsalor.Core.Builders.Md5HashBuilder>();
            container.RegisterInstance<Ralsalor.Core.Services.IRalsalorVersionService>(new ProgramVersion());
            container.RegisterFactory<ICloudAccountInfoService>(c => null);
            container.RegisterFactory<IDomainConfigurationService>(c => null);
            return container;
        }

        private sealed class ProgramVersion : Ralsalor.Core.Services.IRalsalorVersionService
        {
            public string Version => "4.2.0";
        }
    }
}
