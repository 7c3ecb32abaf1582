/*
 * Reads CSV files through DataSourceReader, which is given both the Excel and the CSV connector
 * and processes a CsvConnectionViewModel pointed at a temporary file. The tests cover a header row
 * with a detected delimiter and a quoted field, an empty file, and rows merged into blocks that
 * repeat the header.
 */
using System;
using System.IO;
using Norbeza.Infrastructure.DataImport.Services;
using Prism.Events;
using Ralsalor.Core.Wrappers;
using Ralsalor.DataImport.Service;
using Ralsalor.DataImport.ViewModels.Context;
using Xunit;

namespace Ralsalor.Tests.P034
{
    public class CsvImportTests : IDisposable
    {
        /// <summary>
        /// GetTempFileName creates the file; each test overwrites it and Dispose deletes it.
        /// </summary>
        private readonly string _file = Path.GetTempFileName();

        private static DataResult Read(CsvConnectionViewModel connection)
        {
            // The Excel connector is listed first here, while ExcelImportTests lists the CSV
            // connector first.
            var reader = new DataSourceReader(new IDataSourceConnector[]
            {
                new ExcelDataSourceConnector(new EventAggregator(), new FileWrapper()),
                new CsvDataSourceConnector(new EventAggregator())
            });
            return reader.Process(connection);
        }

        private CsvConnectionViewModel ConnectionFor(string content)
        {
            File.WriteAllText(_file, content);
            var connection = new CsvConnectionViewModel(new DetectDelimiterService(new ParseDelimiterService()), new FileWrapper());
            connection.FromFile = true;
            connection.FileName = _file;
            return connection;
        }

        public void Dispose() => File.Delete(_file);

        [PresentationCoreFact]
        public void FileWithHeaderRow_GivesNamedColumnsAndDataRows_DelimiterDetected()
        {
            // The quoted 2;3 contains the delimiter but stays one field.
            var connection = ConnectionFor("Name;Code\nA;1\nB;\"2;3\"\n");

            var result = Read(connection);

            Assert.True(connection.IsValid);
            // No delimiter is set on the connection, so ; is detected from the content.
            Assert.Equal(";", connection.Delimiter.Value);
            Assert.True(result.IsValid);
            Assert.Equal(new[] { "Name", "Code" }, result.ColumnNames);
            Assert.Equal(2, result.Data.Count);
            Assert.Equal(new[] { "B", "2;3" }, result.Data[1].Data);
        }

        [PresentationCoreFact]
        public void EmptyFile_GivesNoRowsAndNoColumns()
        {
            var result = Read(ConnectionFor(string.Empty));

            Assert.True(result.IsValid);
            Assert.Empty(result.Data);
            Assert.Empty(result.ColumnNames);
        }

        [PresentationCoreFact]
        public void MergedRows_RepeatHeaderPerBlock_AndPadTheShortLastRow()
        {
            var connection = ConnectionFor("A,B\n1,2\n3,4\n5,6\n");
            // Two data rows go into each merged row: 1,2 and 3,4 form the first, and 5,6 the
            // second. Each header name gets its position in the block appended, so A1, B1, A2, B2.
            // The last block has only one row, so its second half is filled with empty strings.
            connection.MergeRows = true;
            connection.MergeRowsNumber = 2;

            var result = Read(connection);

            Assert.Equal(new[] { "A1", "B1", "A2", "B2" }, result.ColumnNames);
            Assert.Equal(new[] { "1", "2", "3", "4" }, result.Data[0].Data);
            Assert.Equal(new[] { "5", "6", "", "" }, result.Data[1].Data);
        }
    }
}
