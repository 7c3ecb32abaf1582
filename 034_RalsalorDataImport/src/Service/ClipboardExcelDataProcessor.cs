/*
 * Turns clipboard text copied from a spreadsheet into rows of front and back lines, tagged with
 * the given media and printer ids. Process reads the text through a TextFieldParser that splits
 * fields on the regional line separator. For each record it looks for a token containing '§' to
 * divide the record into a front part and a back part; records without '§' go wholly to the front
 * lines. FillColumns then joins each part's tokens and breaks them into separate lines wherever
 * '|' appears, using AllIndexesOf to find the breaks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.VisualBasic.FileIO;
using Ralsalor.Core.Models;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;

namespace Ralsalor.DataImport.Service
{
    public class ClipboardExcelDataProcessor : IClipboardExcelDataProcessor
    {
        /// <summary>
        /// Supplies the field delimiter used when the parser is created.
        /// </summary>
        private readonly IRegionalizationInfoWrapper regionalizationInfoWrapper;
        /// <summary>
        /// Marks a line break inside the text; FillColumns closes the current line at each
        /// occurrence.
        /// </summary>
        private const char endOfLine = '|';
        /// <summary>
        /// Separates front text from back text within a record; only its first occurrence in the
        /// first token that contains it decides the split.
        /// </summary>
        private const char frontEndOfLine = '§';
        /// <summary>
        /// Serves as the parser's comment token and is also used to recognise a record made of that
        /// single value, which Process skips.
        /// </summary>
        private const string Eol = "\0";

        public ClipboardExcelDataProcessor(IRegionalizationInfoWrapper regionalizationInfoWrapper)
        {
            this.regionalizationInfoWrapper = regionalizationInfoWrapper;
        }

        public IClipboardExcelData Process(string content, int mediaId, int printerId)
        {
            var result = new ClipboardExcelData
                         {
                             MediaId = mediaId,
                             PrinterId = printerId
                         };

            // Both readers are disposed when parsing ends; the parser hands back the content one
            // record at a time until EndOfData.
            using (var stringReader = new StringReader(content))
            using (var textFieldParser = CreateTextFieldParser(stringReader))
            {
                while (!textFieldParser.EndOfData)
                {
                    var lineTokens = textFieldParser.ReadFields()?.ToList();
                    if (lineTokens != null)
                    {
                        // A record holding only the single field "\0" carries no data, so no row
                        // is added for it.
                        if (lineTokens.Count != 1 || lineTokens[0] != Eol)
                        {
                            var newRow = new ClipboardExcelRow();
                            // -1 means no token contains '§', so the whole record is front-side
                            // text.
                            var lineTokenIndex = lineTokens.FindIndex(e => e.Contains(frontEndOfLine));
                            if (lineTokenIndex == -1)
                            {
                                FillColumns(lineTokens, newRow.FrontLines);

                                newRow.RemoveEmptyLines();
                                newRow.FixRow();
                                result.Rows.Add(newRow);
                            }
                            else
                            {
                                var splittedText = lineTokens[lineTokenIndex];
                                var eolIndex = splittedText.IndexOf(frontEndOfLine);
                                // Tokens before the split token are front and those after are
                                // back; for ["a","b§c","d"] this gives front ["a","b"] and back
                                // ["c","d"] once the pieces around '§' are added below.
                                var frontTokens = lineTokens.Take(lineTokenIndex).ToList();
                                var chontTokens = lineTokens.Skip(lineTokenIndex + 1).ToList();
                                if (eolIndex != splittedText.Length)
                                {
                                    var frontText = splittedText.Substring(0, eolIndex);
                                    var chontText = splittedText.Substring(eolIndex + 1);

                                    // Empty pieces are dropped, so "§c" adds nothing to the front
                                    // and "b§" adds nothing to the back.
                                    if (frontText.Length > 0)
                                    {
                                        frontTokens.Add(frontText);
                                    }

                                    if (chontText.Length > 0)
                                    {
                                        chontTokens.Insert(0, chontText);
                                    }

                                    FillColumns(frontTokens, newRow.FrontLines);
                                    FillColumns(chontTokens, newRow.BackLines);

                                    newRow.RemoveEmptyLines();
                                    newRow.FixRow();

                                    result.Rows.Add(newRow);
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Concatenates tokens with no separator and emits a line at each '|', carrying text after
        /// the last '|' into the next token. For ["x","y|z","w"] the lines are "xy" and "zw". A
        /// trailing '|' leaves the builder empty, so no empty final line is added, but "a||b"
        /// yields "a", "", "b".
        /// </summary>
        private static void FillColumns(IEnumerable<string> lineTokens, IList<string> lines)
        {
            var textBuilder = new System.Text.StringBuilder();
            foreach (var withPossibleCounter in lineTokens)
            {
                if (withPossibleCounter.IndexOf(endOfLine) == -1)
                {
                    textBuilder.Append(withPossibleCounter);
                }
                else
                {
                    var previouseIndex = 0;
                    foreach (var index in AllIndexesOf(withPossibleCounter, endOfLine))
                    {
                        var leftPart = withPossibleCounter.Substring(previouseIndex, index - previouseIndex);
                        previouseIndex = index + 1;
                        textBuilder.Append(leftPart);
                        lines.Add(textBuilder.ToString());
                        textBuilder.Clear();
                    }

                    var rightPart = withPossibleCounter.Substring(previouseIndex);
                    textBuilder.Append(rightPart);
                }
            }

            if (textBuilder.Length > 0) lines.Add(textBuilder.ToString());
        }

        /// <summary>
        /// Lazily yields each position of character in ascending order, for example 1 and 3 for
        /// "a|b|", and nothing when the character is absent.
        /// </summary>
        public static IEnumerable<int> AllIndexesOf(string text, char character)
        {
            for (var index = text.IndexOf(character);
                 index != -1;
                 index = text.IndexOf(character, index + 1))
            {
                yield return index;
            }
        }
        /// <summary>
        /// Whitespace inside fields is kept as typed, and lines starting with "\0" are skipped as
        /// comments.
        /// </summary>
        private TextFieldParser CreateTextFieldParser(TextReader reader)
        {
            var parser = new TextFieldParser(reader);
            parser.CommentTokens = new[] { Eol };
            parser.TrimWhiteSpace = false;
            parser.Delimiters = new[] { regionalizationInfoWrapper.LineSeparator };
            return parser;
        }
    }
}
