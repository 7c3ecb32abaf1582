/*
 * Turns a compact sequence string into rows of generated text plus one font description. Parse
 * scans the string from the front and dispatches on its first character to a helper method. That
 * method consumes one block, appends a part to the current list or returns font data, and hands
 * back the remaining text; a '3' closes the current list and starts the next.
 * CreateDataFromSequences then asks the sequence generator for each list's values, brings the
 * lists to equal length and transposes them, so each output row holds one value per list.
 */
namespace Ralsalor.DataImport.Service
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Core.DataImport;
    using Core.Helpers;
    using Core.Models;
    using Core.Services;
    using Core.ViewModels;
    using Norbeza.Core.Components.Enums;
    using ViewModels;

    public class WinsignSequencesParser : IWinsignSequencesParser
    {
        private readonly ISequenceGeneratorService sequenceGeneratorService;

        private readonly IWinsignSequencesParserHelper winsignSequencesParser;

        public WinsignSequencesParser(ISequenceGeneratorService sequenceGeneratorService, IWinsignSequencesParserHelper winsignSequencesParser)
        {
            this.sequenceGeneratorService = sequenceGeneratorService;
            this.winsignSequencesParser = winsignSequencesParser;
        }

        public WinsignSequenceParsedData Parse(string sequence)
        {
            // Without a '4' block the font keeps the defaults the RTF parsers start from.
            FontFormatInfo fontInfo = new FontFormatInfo(string.Empty, decimal.MinusOne, false, false, false, Alignment.Left);
            List<IList<ISequencePart>> listOfParts =
                new List<IList<ISequencePart>>();

            List<ISequencePart> partList = new List<ISequencePart>();
            string sequenceText = sequence;

            try
            {
                // Every branch shortens sequenceText, so the loop ends once the string is
                // consumed; any other leading character raises a parse error.
                while (sequenceText.Length > 0)
                {
                    switch (sequenceText[0])
                    {
                        case '1':
                            sequenceText = this.winsignSequencesParser.ProcessText(sequenceText, partList);
                            break;
                        case '2':
                            sequenceText = this.winsignSequencesParser.ProcessNumericSequence(sequenceText, partList);
                            break;
                        case '3':
                            // The list built so far is stored even if it is empty, so "33" puts an
                            // empty list between its neighbours.
                            listOfParts.Add(partList);
                            partList = new List<ISequencePart>();
                            sequenceText = sequenceText.Substring(1);
                            break;
                        case '4':
                            {
                                var ret = this.winsignSequencesParser.ProcessFontSize(sequenceText);
                                sequenceText = ret.Item1;
                                // If several font blocks appear, the last one wins.
                                fontInfo = ret.Item2;
                                break;
                            }

                        case '5':
                            sequenceText = this.winsignSequencesParser.ProcessTextSequence(sequenceText, partList);
                            break;
                        case '6':
                            sequenceText = this.winsignSequencesParser.ProcessHexSequence(sequenceText, partList);
                            break;
                        default:
                            throw new WinsignParseException(sequenceText);
                    }
                }
            }
            catch (WinsignParseException e)
            {
                // The inner error carries only the unparsed tail, so it is rewrapped to make the
                // outer exception hold the whole input.
                throw new WinsignParseException(sequence, e);
            }

            // The final list has no closing '3', so it is added after the loop; an empty input
            // gives one empty list.
            listOfParts.Add(partList);

            return this.CreateDataFromSequences(listOfParts, fontInfo);
        }

        private WinsignSequenceParsedData CreateDataFromSequences(IList<IList<ISequencePart>> sequenceParts, FontFormatInfo fontFormatInfo)
        {
            // Each list gets a first pass with a count of 0, and each generated item's part texts
            // are joined into one string. The largest number of strings any list yields becomes
            // maxLength.
            var allItemsLength = sequenceParts.Select(e => sequenceGeneratorService.GeneratePreviewFor(e, 0).Select(p => p.Parts.Select(t => t.Text).JoinStrings(string.Empty)).ToList()).ToList();
            int maxLength = allItemsLength.Max(e => e.Count);
            for (int i = 0; i < sequenceParts.Count; i++)
            {
                // Lists that yielded fewer strings are generated again with maxLength as the
                // count. Example: lists yielding 3 and 5 values cause the first to be regenerated
                // with 5.
                if (allItemsLength[i].Count < maxLength)
                {
                    allItemsLength[i] = sequenceGeneratorService.GeneratePreviewFor(sequenceParts[i], maxLength).Select(p => p.Parts.Select(t => t.Text).JoinStrings(string.Empty)).ToList();
                }
            }

            var list = new List<WinsignSequenceParts>();
            // Transpose: row i gets the i-th string of each list in order. Example: lists [A,B]
            // and [1,2] give rows (A,1) and (B,2).
            for (int i = 0; i < maxLength; i++)
            {
                var subList = new List<string>();
                for (int j = 0; j < sequenceParts.Count; j++)
                {
                    subList.Add(allItemsLength[j][i]);
                }

                list.Add(new WinsignSequenceParts(subList));
            }

            return new WinsignSequenceParsedData(list, fontFormatInfo.FontSize, fontFormatInfo.FontFamilyName, fontFormatInfo.Bold, fontFormatInfo.Italic, fontFormatInfo.Underline, fontFormatInfo.Alignment);
        }
    }
}
