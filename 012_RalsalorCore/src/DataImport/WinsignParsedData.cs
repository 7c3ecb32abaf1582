/*
 * Result types for parsed import data. The base type holds the parsed sequences and a font size,
 * and the derived type adds a font family, bold, italic and underline flags, and an alignment.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Enums;

namespace Ralsalor.Core.DataImport
{
    public class WinsignParsedData
    {
        /// <summary>
        /// The list reference is kept as passed in, so later changes to it by the caller show
        /// through Data.
        /// </summary>
        public WinsignParsedData(IList<WinsignSequenceParts> data, decimal fontSize)
        {
            Data = data;
            FontSize = fontSize;
        }

        public IList<WinsignSequenceParts> Data { get; }

        public decimal FontSize { get; }
    }

    public class WinsignSequenceParsedData : WinsignParsedData
    {
        /// <summary>
        /// Format of the numeric enum values (alignment, bold, italic, underline) written to the
        /// imported columns.
        /// </summary>
        public const string AlignmentFormat = "D";

        /// <summary>
        /// The marker length written for an automatic length: 0, which the length check accepts.
        /// </summary>
        public const string AutomaticToken = "0";

        /// <summary>
        /// Every value is given at construction and exposed read-only; the base constructor stores
        /// the sequences and the font size.
        /// </summary>
        public WinsignSequenceParsedData(IList<WinsignSequenceParts> data,
                                           decimal fontSize,
                                           string fontFamily,
                                           bool bold,
                                           bool italic,
                                           bool underline,
                                           Alignment alignment)
            : base(data, fontSize)
        {
            FontFamily = fontFamily;
            Bold = bold;
            Italic = italic;
            Underline = underline;
            Alignment = alignment;
        }

        public string FontFamily { get; }      
        public bool Bold { get; }      
        public bool Italic { get; }      
        public bool Underline { get; }      
        public Alignment Alignment { get; }
    }

}
