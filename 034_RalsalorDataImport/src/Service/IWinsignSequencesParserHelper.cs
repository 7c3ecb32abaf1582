/*
 * Contract for converting Winsign sequence text. The text, numeric, hex and text-sequence methods
 * each take the raw sequence text and a list of sequence parts, and return a string.
 * ProcessFontSize returns a string paired with FontFormatInfo.
 */
using System;
using System.Collections.Generic;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.DataImport.Service
{
    public interface IWinsignSequencesParserHelper
    {
        string ProcessText(
            string sequenceText,
            IList<ISequencePart> parts);

        string ProcessNumericSequence(
            string sequenceText,
            IList<ISequencePart> parts);

        string ProcessHexSequence(
            string sequenceText,
            IList<ISequencePart> parts);

        string ProcessTextSequence(
            string sequenceText,
            IList<ISequencePart> parts);

        Tuple<string, FontFormatInfo> ProcessFontSize(string sequenceText);
    }
}
