/*
 * Writes and reads a spreadsheet that maps each media descriptor, keyed by its description, to a
 * device name and a media code. Export asks for a file and reads any rows already in that file's
 * "Lookup" sheet. It lays the current descriptor selections over those rows by description. It
 * then writes a new workbook whose "Lookup" sheet holds the rows and whose hidden "Media mapping"
 * sheet holds the device and media code lists behind the drop-down validation. Import reads and
 * validates the same "Lookup" sheet and sets each matching descriptor's device, media type,
 * dimension and color from its row.
 */
using ClosedXML.Excel;

using Ralsalor.Business.Model.DataReaders;
using Ralsalor.Business.Service.DataReaders;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Wrappers;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Ribbon.Properties;
using Ralsalor.Ribbon.ViewModels.NewDocument;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace Ralsalor.Ribbon.Services
{
    public class ExcelBasedMediaMapImportExportService : IExcelBasedMediaMapImportExportService
    {
        private readonly IInteractionViewModel m_managedInteractionViewModel;
        private readonly IExcelDataService m_managedExcelDataService;
        private readonly ILocalStorageWrapper m_managedLocalStorageWrapper;
        /// <summary>
        /// Called once per export to get a new workbook, which Export disposes after saving.
        /// </summary>
        private readonly Func<IXLWorkbook> m_enclosedCreateXlWorkbook;

        /// <summary>
        /// Visible sheet holding the mapping rows; export and import both read this sheet by name.
        /// </summary>
        private const string xleSheetName = "Lookup";
        /// <summary>
        /// Sheet holding the device and media code lists; it is hidden after filling, and the
        /// validation formulas on the "Lookup" sheet point at it.
        /// </summary>
        private const string xleMediaMapSheet = "Media mapping";
        private const string xleSupportedDevicesHeader = "Supported devices";
        private const string xleSupportedMediaHeader = "Supported media";
        private const string xleDescriptorHeader = "Descriptor";
        private const string xleDeviceHeader = "Device";
        private const string xleMediaHeader = "Media";

        /// <summary>
        /// Column letters on the "Lookup" sheet for descriptions and device names; media codes on
        /// that sheet go to xleMediaCodesColumn.
        /// </summary>
        private const string xleDescriptorRange = "A"; 
        private const string xleDeviceRange = "B";

        /// <summary>
        /// Columns on the hidden "Media mapping" sheet: A lists device codes and B lists media
        /// codes. xleMediaCodesColumn is instead the media column of the "Lookup" sheet.
        /// </summary>
        private const string xleDevicesColumn = "A";
        private const string xleMediaColumn = "B";
        private const string xleMediaCodesColumn = "C";

        public ExcelBasedMediaMapImportExportService(IInteractionViewModel interactionViewModel,
            IExcelDataService excelDataService, ILocalStorageWrapper localStorageWrapper, Func<IXLWorkbook> createXlWorkbook)
        {
            m_managedInteractionViewModel = interactionViewModel;
            m_managedExcelDataService = excelDataService;
            m_managedLocalStorageWrapper = localStorageWrapper;
            m_enclosedCreateXlWorkbook = createXlWorkbook;
        }

        public void Export(ICollection<IExcelMediaDescriptorViewModel> descriptorsCollection, ICollection<IMedia> mediaCollection)
        {
            var xleCrioSelectFileNotification = new SelectFileNotification
            {
                Filter = Resources.OpenExcelMapFileFilter,
                OpenSaveDialog = true
            };

            // The callback is empty; the outcome is read from the notification object after the
            // dialog returns.
            m_managedInteractionViewModel.ShowFileDialog(xleCrioSelectFileNotification, _ => { });

            // Result is a nullable bool, so !Result is nullable too, and this returns only when
            // Result is false.
            if (!xleCrioSelectFileNotification.Result ?? false)
                return;

            // Rows already in the chosen file are read before it is overwritten, so mappings for
            // descriptions not in descriptorsCollection survive the export.
            var xleRawMediaMaps = xleDataFromExcelDocumentWith(xleCrioSelectFileNotification.FileName,
                descriptorsCollection, mediaCollection);

            // Device codes from all media, with repeats removed by Distinct and ordered by device
            // Id. This order becomes the drop-down order, and its Count sets the length of the
            // validation range.
            var xleDevicesSourceData = mediaCollection.SelectMany(xleEntry => xleEntry.Devices).Distinct().OrderBy(xleEntry => xleEntry.Id)
                .Select(xleEntry => xleEntry.Code).ToList();

            using (IXLWorkbook xleDocument = m_enclosedCreateXlWorkbook.Invoke())
            {
                // The "Lookup" sheet is added first, so it comes first in the saved workbook.
                IXLWorksheet xleLookUp = xleDocument.Worksheets.Add(xleSheetName);
                xleInitializeSupportReferences(xleDocument.Worksheets.Add(xleMediaMapSheet), mediaCollection,
                    xleDevicesSourceData);
                xleCreateMediaMapFile(xleLookUp, mediaCollection, xleDevicesSourceData, xleRawMediaMaps);
                // Saves to the same path that was read for existing rows, replacing that file with
                // the new workbook.
                xleDocument.SaveAs(xleCrioSelectFileNotification.FileName);
            }
        }

        /// <summary>
        /// Writes bold, gray headers in A1:C1 and attaches list validation to rows 2 to 10000 of
        /// columns B and C. It then writes one MapRow per row from row 2 down; a null or empty
        /// device name or media code leaves its cell blank.
        /// </summary>
        private static void xleCreateMediaMapFile(IXLWorksheet worksheet, ICollection<IMedia> mediaCollection,
            List<string> devicesSourceData, IList<MapRow> rawMediaMaps)
        {
            worksheet.Cell("A1").Value = xleDescriptorHeader;
            worksheet.Cell("B1").Value = xleDeviceHeader;
            worksheet.Cell("C1").Value = xleMediaHeader;

            var xleHeaderRange = worksheet.Range("A1:C1");
            xleHeaderRange.Style.Font.Bold = true;
            xleHeaderRange.Style.Fill.BackgroundColor = XLColor.LightGray;

            // The lists start below a header in row 1, so the range runs from row 2 to Count + 1.
            // With 3 device codes the formula is ='Media mapping'!$A$2:$A$4. The true argument
            // shows the in-cell drop-down.
            worksheet.Range("B2:B10000").CreateDataValidation().List(
                $"='{xleMediaMapSheet}'!${xleDevicesColumn}$2:${xleDevicesColumn}${devicesSourceData.Count + 1}", true);
            worksheet.Range("C2:C10000").CreateDataValidation().List(
                $"='{xleMediaMapSheet}'!${xleMediaColumn}$2:${xleMediaColumn}${mediaCollection.Count + 1}", true);

            // Offset counts from 0, so entry n goes to sheet row n + 2, below the header.
            var xleOffset = 0;
            foreach (var xleRawEntry in rawMediaMaps)
            {
                worksheet.Cell($"{xleDescriptorRange}{xleOffset + 2}").Value = xleRawEntry.Description;

                if (!string.IsNullOrEmpty(xleRawEntry.DeviceName))
                    worksheet.Cell($"{xleDeviceRange}{xleOffset + 2}").Value = xleRawEntry.DeviceName;
                if (!string.IsNullOrEmpty(xleRawEntry.MediaCode))
                    worksheet.Cell($"{xleMediaCodesColumn}{xleOffset + 2}").Value = xleRawEntry.MediaCode;

                xleOffset++;
            }
        }

        /// <summary>
        /// Fills the reference sheet with device codes under A1 in the given order and media codes
        /// under B1 sorted by Code, then hides the sheet.
        /// </summary>
        private static void xleInitializeSupportReferences(IXLWorksheet worksheet, ICollection<IMedia> mediaCollection,
            List<string> devicesSourceData)
        {
            worksheet.Cell("A1").Value = xleSupportedDevicesHeader;
            var xleOffset = 0;
            foreach (var xleEntry in devicesSourceData)
            {
                worksheet.Cell($"{xleDevicesColumn}{xleOffset + 2}").Value = xleEntry;
                xleOffset++;
            }

            worksheet.Cell("B1").Value = xleSupportedMediaHeader;
            xleOffset = 0;
            foreach (var xleEntry in mediaCollection.OrderBy(entry => entry.Code))
            {
                worksheet.Cell($"{xleMediaColumn}{xleOffset + 2}").Value = xleEntry.Code;
                xleOffset++;
            }

            worksheet.Hide();
        }

        /// <summary>
        /// Reads the "Lookup" sheet of fileName through the excel data service. Any exception while
        /// opening or reading shows the format error and returns DataResult.Failure. With
        /// validateData true, an invalid result also shows an error and returns Failure. With
        /// false, the result is returned as is and the caller must check IsValid.
        /// </summary>
        private IDataResult xleLoadRawExcelData(string fileName, bool validateData)
        {
            IDataResult xleResult;
            try
            {
                using (Stream xleStream = m_managedLocalStorageWrapper.File.OpenStream(fileName, FileMode.Open,
                    FileAccess.Read))
                    xleResult = m_managedExcelDataService.GetSingleSheetDataFor(xleStream, xleSheetName);
            }
            catch (Exception)
            {
                // The same message is shown whether the read happens during export or import.
                xleCrioShowErrorMessageWith(Resources.ExportMediaMapFileFormatError);
                return DataResult.Failure;
            }

            if (!validateData || xleResult.IsValid)
                return xleResult;
            xleCrioShowErrorMessageWith(Resources.ImportedMapFileNotValid);
            return DataResult.Failure;
        }

        /// <summary>
        /// Returns an empty list when the file is missing or its data is invalid, so exporting to a
        /// new file proceeds with only the current descriptors.
        /// </summary>
        private IList<MapRow> xleImport(string fileName)
        {
            var xleImportedResult = new List<MapRow>();

            if (!m_managedLocalStorageWrapper.File.Exists(fileName))
                return xleImportedResult;

            IDataResult xleDataResult = xleLoadRawExcelData(fileName, false);
            if (!xleDataResult.IsValid)
                return xleImportedResult;
            // Skip(1) drops the header row. Cells 0, 1 and 2 are taken as description, device name
            // and media code, the same columns xleCreateMediaMapFile writes.
            xleImportedResult.AddRange(xleDataResult.Data.Skip(1).Select(entry => new MapRow(entry.RowData[0], entry.RowData[1], entry.RowData[2])));

            return xleImportedResult;
        }

        /// <summary>
        /// Merges the file rows with the current descriptor state, keyed by Description. Example:
        /// file rows X and Y with descriptors Y and Z give X, Y, Z. X keeps its place, the file's Y
        /// is removed, and the current Y and Z are appended in descriptor order.
        /// </summary>
        private IList<MapRow> xleDataFromExcelDocumentWith(string fileName, ICollection<IExcelMediaDescriptorViewModel> descriptorsCollection,
            ICollection<IMedia> mediaCollection)
        {
            IList<MapRow> xleRawMediaMaps = xleImport(fileName);
            foreach (IExcelMediaDescriptorViewModel xleDescriptorEntry in descriptorsCollection)
            {
                // Takes the code of the first media whose dimension, color and one of its devices
                // match the descriptor's selections by Id. With no match the code is null, and the
                // cell is left blank.
                var xleMediaEntry = mediaCollection.FirstOrDefault(xleMedia => 
                    xleMedia.MediaDimension.Id == xleDescriptorEntry.SelectedMediaDimension?.Id &&
                    xleMedia.Devices.Any(xleDevice => xleDevice.Id == xleDescriptorEntry.SelectedDevice?.Id) &&
                    xleMedia.Color.Id == xleDescriptorEntry.SelectedMediaColor?.Id);

                var xleRawMediaEntry = new MapRow(xleDescriptorEntry.Description, xleDescriptorEntry.SelectedDevice?.Name, xleMediaEntry?.Code);

                // SingleOrDefault throws if two rows already in the list share this description.
                // When none matches, Remove finds nothing and the new row is still added.
                var xleReplacedEntry = xleRawMediaMaps.SingleOrDefault(xleEntry => xleEntry.Description == xleRawMediaEntry.Description);
                xleRawMediaMaps.Remove(xleReplacedEntry);
                xleRawMediaMaps.Add(xleRawMediaEntry);
            }

            return xleRawMediaMaps;
        }

        /// <summary>
        /// Shows the message in an error dialog that has only an OK button.
        /// </summary>
        private void xleCrioShowErrorMessageWith(string message)
        {
            var xleCrioConfirmation = new CancelableConfirmation
            {
                Buttons = MessageBoxButton.OK,
                Icon = MessageBoxImage.Error,
                Title = Resources.Error,
                Content = message
            };

            m_managedInteractionViewModel.ShowConfirmationDialog(xleCrioConfirmation);
        }

        /// <summary>
        /// Asks for a file to open, reads and validates its "Lookup" sheet, and applies each data
        /// row to the descriptor with the same description. Rows matching no descriptor are
        /// ignored, and descriptors without a row keep their selections.
        /// </summary>
        public void Import(ICollection<IExcelMediaDescriptorViewModel> descriptorsCollection, ICollection<IMedia> mediaCollection)
        {
            var xleCrioSelectFileNotification = new SelectFileNotification
            {
                Filter = Resources.OpenExcelMapFileFilter,
                OpenSaveDialog = false
            };

            m_managedInteractionViewModel.ShowFileDialog(xleCrioSelectFileNotification, _ => { });

            if (!xleCrioSelectFileNotification.Result ?? false)
                return;

            IDataResult xleDataResult = xleLoadRawExcelData(xleCrioSelectFileNotification.FileName, true);
            if (!xleDataResult.IsValid)
                return;

            foreach (IDataRow xleEntry in xleDataResult.Data.Skip(1))
            {
                string xleDescription = xleEntry.RowData[0];
                string xleDeviceCode = xleEntry.RowData[1];
                string xleMediaCode = xleEntry.RowData[2];

                // SingleOrDefault throws if more than one descriptor has this description.
                var xleDescriptorViewModel = descriptorsCollection.SingleOrDefault(xleDescriptor =>
                    xleDescriptor.Description == xleDescription);

                if (xleDescriptorViewModel == null)
                    continue;

                var xleDevice = xleDescriptorViewModel.AvailableDevices.SingleOrDefault(xleDeviceEntry =>
                    xleDeviceEntry.Name == xleDeviceCode);
                // NamedValueWithId is a value type, so a missed SingleOrDefault yields a default
                // whose Name is null, and that case becomes a null selection. Matching by Name
                // mirrors export, which writes SelectedDevice's Name into this column.
                xleDescriptorViewModel.SelectedDevice = xleDevice.Name != null ? xleDevice : (NamedValueWithId?)null;

                var xleMedia = mediaCollection.SingleOrDefault(xleMediaEntry =>
                    xleMediaEntry.Code == xleMediaCode);

                // An unknown or empty media code clears type, dimension and color but keeps the
                // device set above.
                if (xleMedia == null)
                {
                    xleDescriptorViewModel.SelectedMediaType = null;
                    xleDescriptorViewModel.SelectedMediaDimension = null;
                    xleDescriptorViewModel.SelectedMediaColor = null;
                    continue;
                }

                // Type, dimension and color are matched by Id against the media's own values, and
                // each becomes null when the descriptor's available list lacks it. Each lookup
                // reads its available list after the previous selection has been assigned.
                var xleMediaType = xleDescriptorViewModel.AvailableMediaTypes.SingleOrDefault(xleMediaTypeEntry =>
                    xleMediaTypeEntry.Id == xleMedia.MediaDimension.MediaType.Id);
                xleDescriptorViewModel.SelectedMediaType = xleMediaType.Name != null ? xleMediaType : (NamedValueWithId?)null;

                var xleMediaDimension = xleDescriptorViewModel.AvailableMediaDimensions.SingleOrDefault(xleDimension =>
                    xleDimension.Id == xleMedia.MediaDimension.Id);
                xleDescriptorViewModel.SelectedMediaDimension = xleMediaDimension.Name != null ? xleMediaDimension : (NamedValueWithId?)null;

                var xleMediaColor = xleDescriptorViewModel.AvailableMediaColors.SingleOrDefault(xleColor =>
                    xleColor.Id == xleMedia.Color.Id);
                xleDescriptorViewModel.SelectedMediaColor = xleMediaColor.Name != null ? xleMediaColor : (NamedValueWithId?)null;
            }
        }

        /// <summary>
        /// Immutable row of the mapping sheet. It does not override Equals, so Remove in
        /// xleDataFromExcelDocumentWith removes the exact instance found.
        /// </summary>
        private class MapRow
        {
            private readonly string m_xleDescription;
            private readonly string m_xleDeviceName;
            private readonly string m_xleMediaCode;

            public string Description => m_xleDescription;

            public string DeviceName => m_xleDeviceName;

            public string MediaCode => m_xleMediaCode;

            public MapRow(string description, string deviceName, string mediaCode)
            {
                m_xleDescription = description;
                m_xleDeviceName = deviceName;
                m_xleMediaCode = mediaCode;
            }
        }
    }
}
