/*
 * Holds two data types used by the sequence parser. FontFormatInfo is an immutable set of font
 * name, size, style flags and alignment. WinsignSequencePart is a mutable description of one piece
 * of a sequence: either fixed text, or a generated run whose start, end, step, repeat count and
 * padding settings the parser helper fills in. The helper sets some of these values through the
 * constructors and the rest through the setters afterwards.
 */
namespace Ralsalor.DataImport.Service
{
    using Core.DataImport;
    using Core.Models;
    using Core.Services;
    using Core.ViewModels;
    using ExcelDataReader;
    using Norbeza.Core.Components.Enums;
    using Prism.Events;
    using Ralsalor.Core.Wrappers;
    using ViewModels.Context;
    using ViewModels.Steps;

    public class FontFormatInfo
    {
        private readonly string fontFamilyName;
        /// <summary>
        /// The helper stores the parsed number divided by ten here, while Parse starts from -1 when
        /// no font block appears.
        /// </summary>
        private readonly decimal fontSize;
        private readonly bool isBold;
        private readonly bool isItalic;
        private readonly bool isUderline;
        private readonly Alignment alignment;

        public FontFormatInfo(string fontFamilyName, decimal fontSize, bool bold, bool italic, bool underline, Alignment alignment)
        {
            this.fontFamilyName = fontFamilyName;
            this.fontSize = fontSize;
            this.isBold = bold;
            this.isItalic = italic;
            this.isUderline = underline;
            this.alignment = alignment;
        }

        public string FontFamilyName => this.fontFamilyName;

        public decimal FontSize => this.fontSize;

        public bool Bold => this.isBold;

        public bool Italic => this.isItalic;

        public bool Underline => this.isUderline;

        public Alignment Alignment => this.alignment;
    }

    public class WinsignSequencePart : ISequencePart
    {
        private SequenceType sequenceType;

        private int numberOfEach;

        private string startValue;

        private string endValue;

        private int stepNo;

        private bool repeatedNumberGeneration;

        private bool isLeftPadding;

        private bool isPaddingEnabled;

        private string paddingChar;

        private string text;

        private BaselineAlignment baselineAlignment;

        private bool isValid;

        /// <summary>
        /// Fixed-text part: only Text is set. Start, end, step, padding and baseline alignment keep
        /// their default values.
        /// </summary>
        public WinsignSequencePart(string text)
        {
            this.Text = text;
            this.SequenceType = SequenceType.FixedText;
            this.IsValid = true;
        }

        /// <summary>
        /// Generated part, created as Numeric. The helper changes SequenceType afterwards for hex
        /// and letter runs. It also sets StartValue and EndValue itself, since this constructor
        /// leaves them null. The padding character is kept as a one-character string.
        /// </summary>
        public WinsignSequencePart(bool isLeftPadding, bool isPaddingEnabled, int step, int numberOfEach, char padding, bool repeatedNumberGeneration)
        {
            this.SequenceType = SequenceType.Numeric;
            this.IsLeftPadding = isLeftPadding;
            this.IsPaddingEnabled = isPaddingEnabled;
            this.StepNo = step;
            this.NumberOfEach = numberOfEach;
            this.PaddingChar = padding.ToString();
            this.IsValid = true;
            this.RepeatedNumberGeneration = repeatedNumberGeneration;
            this.BaselineAlignment = BaselineAlignment.AlignAtBottom;
        }

        public SequenceType SequenceType
        {
            get => this.sequenceType;

            set => this.sequenceType = value;
        }

        public int NumberOfEach
        {
            get => this.numberOfEach;
            set => this.numberOfEach = value;
        }

        public string StartValue
        {
            get => this.startValue;
            set => this.startValue = value;
        }

        public string EndValue
        {
            get => this.endValue;
            set => this.endValue = value;
        }

        public int StepNo
        {
            get => this.stepNo;

            set => this.stepNo = value;
        }

        public bool RepeatedNumberGeneration
        {
            get => this.repeatedNumberGeneration;
            set => this.repeatedNumberGeneration = value;
        }

        public bool IsLeftPadding
        {
            get => this.isLeftPadding;
            set => this.isLeftPadding = value;
        }

        public bool IsPaddingEnabled
        {
            get => this.isPaddingEnabled;
            set => this.isPaddingEnabled = value;
        }

        public string PaddingChar
        {
            get => this.paddingChar;
            set => this.paddingChar = value;
        }

        public string Text
        {
            get => this.text;
            set => this.text = value;
        }

        public BaselineAlignment BaselineAlignment
        {
            get => this.baselineAlignment;
            set => this.baselineAlignment = value;
        }

        /// <summary>
        /// Both constructors set IsValid to true, and nothing in this class clears it.
        /// </summary>
        public bool IsValid
        {
            get => this.isValid;
            set => this.isValid = value;
        }
    }
}
