/*
 * Builds a minimal .xlsx from given rows in a temporary path and reads it back through
 * ExcelConnectionViewModel and DataSourceReader, or lists its sheets through ExcelService.
 * WriteWorkbook writes five zip entries: content types, package relationships, the workbook, its
 * relationships and one worksheet. Every cell is an inline string, so no shared strings part is
 * needed. The tests cover a header row, an empty sheet, and a file that is not a workbook.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using Prism.Events;
using Ralsalor.Core.Wrappers;
using Ralsalor.DataImport.Service;
using Ralsalor.DataImport.ViewModels.Context;
using Xunit;

namespace Ralsalor.Tests.P034
{
    public class ExcelImportTests : IDisposable
    {
        /// <summary>
        /// The .xlsx extension is appended to a fresh temporary name; WriteWorkbook creates the
        /// file at that path.
        /// </summary>
        private readonly string _file = Path.GetTempFileName() + ".xlsx";

        public void Dispose() => File.Delete(_file);

        /// <summary>
        /// Writes a one-sheet workbook ("Data") with the few parts a reader needs; cells are
        /// inline strings.
        /// </summary>
        private void WriteWorkbook(params string[][] rows)
        {
            var sheetRows = new StringBuilder();
            // Row numbers are 1-based, so index 0 becomes row 1.
            for (var r = 0; r < rows.Length; r++)
            {
                sheetRows.Append($"<row r=\"{r + 1}\">");
                for (var c = 0; c < rows[r].Length; c++)
                {
                    // The cell reference is a column letter counted from A plus the row number;
                    // row index 1, column 1 gives B2. Only columns A to Z can be formed this way.
                    sheetRows.Append($"<c r=\"{(char)('A' + c)}{r + 1}\" t=\"inlineStr\"><is><t>{rows[r][c]}</t></is></c>");
                }
                sheetRows.Append("</row>");
            }

            const string main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
            const string rel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
            // The package relationships point at the workbook, and the workbook's rId1 points at
            // the sheet named Data; the content types give the workbook and the sheet their types.
            var parts = new (string Name, string Xml)[]
            {
                ("[Content_Types].xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>"),
                ("_rels/.rels", $"<?xml version=\"1.0\" encoding=\"UTF-8\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"{rel}/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>"),
                ("xl/workbook.xml", $"<?xml version=\"1.0\" encoding=\"UTF-8\"?><workbook xmlns=\"{main}\" xmlns:r=\"{rel}\"><sheets><sheet name=\"Data\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>"),
                ("xl/_rels/workbook.xml.rels", $"<?xml version=\"1.0\" encoding=\"UTF-8\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"{rel}/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>"),
                ("xl/worksheets/sheet1.xml", $"<?xml version=\"1.0\" encoding=\"UTF-8\"?><worksheet xmlns=\"{main}\"><sheetData>{sheetRows}</sheetData></worksheet>")
            };

            // File.Create replaces any earlier workbook at the path; disposing the archive
            // finishes it and closes the file.
            using (var zip = new ZipArchive(File.Create(_file), ZipArchiveMode.Create))
            {
                foreach (var part in parts)
                {
                    // Each entry's writer is disposed before the next entry is created, since
                    // ZipArchive in Create mode allows only one open entry at a time.
                    using (var writer = new StreamWriter(zip.CreateEntry(part.Name).Open()))
                    {
                        writer.Write(part.Xml);
                    }
                }
            }
        }

        private DataResult ReadWorkbook()
        {
            var fileWrapper = new FileWrapper();
            // The same FileWrapper goes to the service and to the connector.
            var connection = new ExcelConnectionViewModel(new ExcelService(fileWrapper)) { FileName = _file };
            var reader = new DataSourceReader(new IDataSourceConnector[]
            {
                new CsvDataSourceConnector(new EventAggregator()),
                new ExcelDataSourceConnector(new EventAggregator(), fileWrapper)
            });
            return reader.Process(connection);
        }

        [PresentationCoreFact]
        public void SheetWithHeaderRow_GivesNamedColumnsAndDataRows()
        {
            WriteWorkbook(new[] { "Name", "Code" }, new[] { "A", "1" }, new[] { "B", "2" });

            var result = ReadWorkbook();

            Assert.True(result.IsValid);
            Assert.Equal(new[] { "Name", "Code" }, result.ColumnNames);
            Assert.Equal(new[] { "A", "1" }, result.Data[0].Data);
            Assert.Equal(new[] { "B", "2" }, result.Data[1].Data);
        }

        [PresentationCoreFact]
        public void EmptySheet_GivesNoRows()
        {
            // With no rows, sheetData is empty.
            WriteWorkbook();

            var result = ReadWorkbook();

            Assert.True(result.IsValid);
            Assert.Empty(result.Data);
            Assert.Empty(result.ColumnNames);
        }

        [Fact]
        public void SheetNames_AreListed_AndAFileThatIsNoWorkbookGivesNull()
        {
            var service = new ExcelService(new FileWrapper());
            WriteWorkbook(new[] { "x" });

            // The only sheet name comes from the workbook part.
            Assert.Equal(new[] { "Data" }, service.GetSheetNamesFor(_file));

            // Plain text is not a zip package, and GetSheetNamesFor answers it with null rather
            // than an exception.
            File.WriteAllText(_file, "plain text");
            Assert.Null(service.GetSheetNamesFor(_file));
        }
    }
}
