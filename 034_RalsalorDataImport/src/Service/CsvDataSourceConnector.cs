/*
 * Reads CSV text, from a file or from an in-memory string, into DataRow lists for the import
 * wizard. Process drives the flow: GetDataRows parses with a TextFieldParser built by
 * CreateParser, whose file encoding GetEncoding detects, and applies the optional row range and
 * row merging. BridgGaps then pads short rows, and GetColumnNames takes or generates header names
 * and strips the header row from the data. Parse or IO failures give an empty, invalid result
 * instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.VisualBasic.FileIO;
using Prism.Events;
using Ralsalor.Core.Events;
using Ralsalor.DataImport.ViewModels.Context;
using Ralsalor.DataImport.ViewModels.Steps;
using DataRow = Ralsalor.Business.Model.DataReaders.DataRow;

namespace Ralsalor.DataImport.Service
{
	public class CsvDataSourceConnector : IDataSourceConnector
	{
		private readonly IEventAggregator _eventAggregator;

		public CsvDataSourceConnector(IEventAggregator eventAggregator)
		{
			_eventAggregator = eventAggregator;
		}

		public bool IsSupported(IConnectionViewModel connectionViewModel)
		{
			return connectionViewModel is ICsvConnectionViewModel;
		}

		/// <summary>
		/// Returns null for a connection that is not a CSV connection. A malformed line or an IO
		/// error leaves the data empty and marks the result invalid; IO errors are also published
		/// as a ReportExceptionEvent.
		/// </summary>
		public DataResult Process(IConnectionViewModel connection)
		{
			var csvConnection = connection as ICsvConnectionViewModel;
			if (csvConnection == default)
			{
				return null;
			}

			var data = new List<DataRow>();
			var isValid = true;
			var headerRowsCount = 1;

			try
			{
				data = GetDataRows(csvConnection);
			}
			catch (MalformedLineException)
			{
				data.Clear();
				isValid = false;
			}
			catch (IOException e)
			{
				_eventAggregator.GetEvent<ReportExceptionEvent>().Publish(e);
				data.Clear();
				isValid = false;
			}

			// This is read before padding, so it is the unpadded width of the first row.
			// GetColumnNames uses it to pick the real header cells out of the padded header. Empty
			// data falls back to 1.
			headerRowsCount = data.Any() ? data[0].Data.Count : 1;

			BridgGaps(data);

			var columnNames = GetColumnNames(csvConnection, data, headerRowsCount);

			return new DataResult(data, columnNames, isValid);
		}

		/// <summary>
		/// Converts the 1-based FromRow to a 0-based parser row index, e.g. FromRow 3 gives 2.
		/// Without a custom range or a FromRow, reading starts at 0.
		/// </summary>
		private int? CalculateTheFirstImportedRow(ICsvConnectionViewModel e)
		{
			return !(e.CustomRange && e.FromRow != default) ? 0 : e.FromRow - 1;
		}

		/// <summary>
		/// Converts ToRow to a 0-based index the same way; -1 means there is no upper bound.
		/// </summary>
		private int? CalculateTheLastImportedRow(ICsvConnectionViewModel e)
		{
			return !(e.CustomRange && e.ToRow != default) ? -1 : e.ToRow - 1;
		}

		private List<DataRow> GetDataRows(ICsvConnectionViewModel e)
		{
			var data = new List<DataRow>();

			var firstImportedRow = CalculateTheFirstImportedRow(e);
			var lastImportedRow = CalculateTheLastImportedRow(e);
			var mergeRowsNumber = e.MergeRows && e.MergeRowsNumber != default ? e.MergeRowsNumber : 1;

			using (var parser = CreateParser(e))
			{
				// With headers, the countdown starts at 1, so the first imported row is emitted
				// alone as the header. Later rows are merged in groups of mergeRowsNumber.
				var mergingCountDown = e.IsColumnNamesInFirstRow ? 1 : mergeRowsNumber;
				parser.SetDelimiters(e.Delimiter.Value);
				parser.HasFieldsEnclosedInQuotes = e.HasFieldsEnclosedInQuotes;

				var currentRowNumber = 0;
				var mergedRow = new string[] { };

				// The parser skips lines that start with "#", so they are not counted as rows.
				while (!parser.EndOfData && (lastImportedRow == -1 || currentRowNumber <= lastImportedRow))
				{
					var currentRow = parser.ReadFields();

					// Rows before the range are still read so that the parser advances past them.
					if (currentRowNumber < firstImportedRow)
					{
						currentRowNumber++;
						continue;
					}

					mergedRow = mergedRow.Concat(currentRow).ToArray();
					mergingCountDown--;

					// A partial group is flushed when input ends or the last ranged row is
					// reached. With merge 2 and five rows, the output is (1,2), (3,4), (5).
					if (mergingCountDown == 0 || parser.EndOfData || currentRowNumber == lastImportedRow)
					{
						data.Add(new DataRow(mergedRow));
						mergingCountDown = mergeRowsNumber;
						mergedRow = new string[] { };
					}

					currentRowNumber++;
				}
			}

			return data;
		}

		/// <summary>
		/// Pads every row with empty strings to the widest row's length, so all rows share one
		/// column count. The foreach casts each Data to ObservableCollection&lt;string&gt;, so rows
		/// must hold that type.
		/// </summary>
		private static void BridgGaps(ICollection<DataRow> data)
		{
			if (data.Count == 0)
			{
				return;
			}

			var maxRowLenght = data.Max(e => e.Data.Count);
			var dataToAdjust = data.Select(e => e.Data);

			foreach (ObservableCollection<string> row in dataToAdjust)
			{
				while (row.Count < maxRowLenght)
				{
					row.Add(string.Empty);
				}
			}
		}

		/// <summary>
		/// With headers, the first row supplies the names and is removed from the caller's list.
		/// Without headers, names come from the ColumnName resource with 1-based indexes, one per
		/// column.
		/// </summary>
		private static IList<string> GetColumnNames(ICsvConnectionViewModel e, IList<DataRow> data, int headerRowsCount)
		{
			IList<string> columnNames = new List<string>();

			if (e.IsColumnNamesInFirstRow && data.Count > 0)
			{
				columnNames = data[0].Data.ToList();

				if (e.IsColumnNamesInFirstRow && e.MergeRows)
				{
					if (e.MergeRowsNumber.HasValue)
					{
						// The real header cells are repeated once per merged line, with the line
						// number appended. For header A,B, merge 3 and padded width 6, this gives
						// A1,B1,A2,B2,A3,B3; further passes are skipped once the width is reached.
						var headerToMerge = columnNames.Take(headerRowsCount).ToList();
						var tempNames = new List<string>();

						for (var i = 1; i <= e.MergeRowsNumber.Value; i++)
						{
							if (tempNames.Count >= data[0].Data.Count)
							{
								continue;
							}

							tempNames.AddRange(headerToMerge.Select(n => n + i));
						}

						columnNames = tempNames;
					}
				}

				data.RemoveAt(0);
			}
			else if (data.Count > 0)
			{
				columnNames = data[0].Data.Select((n, s) => string.Format(CultureInfo.CurrentCulture, Properties.Resources.ColumnName, s + 1))
					.ToList();
			}

			return columnNames;
		}

		/// <summary>
		/// Uses the file and its detected encoding when FromFile is set, otherwise the Content
		/// string. Whitespace inside fields is kept.
		/// </summary>
		private static TextFieldParser CreateParser(ICsvConnectionViewModel e)
		{
			var parser = e.FromFile
				? new TextFieldParser(e.FileName, GetEncoding(e.FileName))
				: new TextFieldParser(new StringReader(e.Content));

			parser.CommentTokens = new[] { "#" };
			parser.TrimWhiteSpace = false;

			return parser;
		}

		/// <summary>
		/// First lets StreamReader detect a byte-order mark, and a non-default result wins.
		/// Otherwise the whole file is decoded as strict UTF-8, which throws on invalid bytes:
		/// success means UTF-8, and failure falls back to Encoding.Default.
		/// </summary>
		private static Encoding GetEncoding(string filename)
		{
			using var stream = new FileStream(filename, FileMode.Open, FileAccess.Read);
			var streamReader = new StreamReader(stream, Encoding.Default, true);
			streamReader.Read();

			var encoding = streamReader.CurrentEncoding;
			if (!Equals(encoding, Encoding.Default))
			{
				streamReader.Close();
				return encoding;
			}

			// Rewinds the stream, because the first reader has already consumed bytes.
			stream.Position = 0;
			streamReader = new StreamReader(stream, new UTF8Encoding(false, true));
			try
			{
				streamReader.ReadToEnd();
				streamReader.Close();
				return Encoding.UTF8;
			}
			catch (DecoderFallbackException)
			{
				streamReader.Close();
				return Encoding.Default;
			}
		}
	}
}
