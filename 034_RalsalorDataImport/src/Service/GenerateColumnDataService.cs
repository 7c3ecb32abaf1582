/*
 * Builds preview strings for a new column by concatenating, for each of the first limit rows, the
 * parts described by the column view models in list order. A part is either the view model's own
 * Text or the value of a source column, optionally padded to the longest value that column has
 * across all rows. GeneratePreviewFor drives the loops, GetValueFor produces one part for one row,
 * and GetMaxLength supplies the pad width.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Ralsalor.DataImport.ViewModels.Steps;
using DataRow = Ralsalor.Business.Model.DataReaders.DataRow;

namespace Ralsalor.DataImport.Service
{
    public class GenerateColumnDataService : IGenerateColumnDataService
    {
        public IList<string> GeneratePreviewFor(IList<IDataEditorColumnViewModel> newColumnParts, IList<DataRow> rows, int limit)
        {
            // The result always has exactly limit entries; when rows holds fewer than limit, the
            // extra entries stay empty strings.
            var result = new StringBuilder[limit];

            for (var i = 0; i < limit; i++)
            {
                result[i] = new StringBuilder();
            }

            foreach (var viewModel in newColumnParts)
            {
                var columnIndex = viewModel.Index;
                // The pad width is measured over every row, not only the previewed ones, so the
                // preview matches the full data. For example, with values "7" and "123" the width
                // is 3, and left padding with '0' gives "007" and "123".
                var maxTextLenth = viewModel.CanTypeText ? 0 : GetMaxLength(rows, columnIndex);

                var paddingChar = viewModel.PaddingChar;
                for (var i = 0; i < limit; i++)
                {
                    if (i >= rows.Count)
                    {
                        break;
                    }

                    var value = GetValueFor(rows, viewModel, i, columnIndex, maxTextLenth, paddingChar);
                    result[i].Append(value);
                }
            }

            return result.Select(i => i.ToString()).ToList();
        }

        private static string GetValueFor(IList<DataRow> rows, IDataEditorColumnViewModel viewModel, int i, int columnIndex, int maxTextLenth, char paddingChar)
        {
            string value;
            if (viewModel.CanTypeText)
            {
                value = viewModel.Text;
            }
            else
            {
                var data = rows[i].Data;
                // A row too short for the column gives an empty value, which padding then fills
                // entirely with the padding character.
                value = columnIndex < data.Count ? data[columnIndex] : string.Empty;
            
                if (viewModel.IsPaddingEnabled && value.Length != maxTextLenth)
                {
                    value = viewModel.IsLeftPadding ? value.PadLeft(maxTextLenth, paddingChar) : value.PadRight(maxTextLenth, paddingChar);
                }
            }

            return value;
        }

        private static int GetMaxLength(ICollection<DataRow> rows, int columnIndex)
        {
            // Max throws on an empty sequence, so no rows yields a width of 0.
            return rows.Count > 0 ? GetMax(rows, columnIndex) : 0;
        }

        private static int GetMax(IEnumerable<DataRow> rows, int columnIndex)
        {
            return rows.Max(r => columnIndex >= r.Data.Count ? 0 : r.Data[columnIndex].Length);
        }
    }
}
