/*
 * Defines the kinds of sequence and the settings of one sequence part. The enum has exactly five
 * distinct values, 0 to 4, and every other member aliases one of them. For example, Numeric,
 * Decimal and Dec are equal, so a switch may list only one of those names per value.
 */
using Norbeza.Core.Components.Enums;

namespace Ralsalor.Core.ViewModels
{
    public enum SequenceType
    {
        /// <summary>
        /// The explicit numbers fix the stored values. Enum.ToString on an aliased value can return
        /// any of its names, so compare values, not names.
        /// </summary>
        Dec = 0, 
        Hex = 1,
        LowerCharacters = 2,
        CapitalCharacters = 3,
        ConstText = 4,
        // The names Ralsalor.DataImport (sequences read from sign-editor files) gives these kinds.
        Numeric = Dec,
        HexNumeric = Hex,
        Lowercase = LowerCharacters,
        Uppercase = CapitalCharacters,
        FixedText = ConstText,
        // The names Ralsalor.NavigatorPane (sequence parts, their validators and the sequence
        // generator) gives these kinds.
        Decimal = Dec,
        Hexadecimal = Hex,
        LowercaseLetters = LowerCharacters,
        UppercaseLetters = CapitalCharacters,
        List = ConstText,
        Low = LowerCharacters,
        Up = CapitalCharacters,
        Text = ConstText
    }

    /// <summary>
    /// One sequence part: its kind; start, end and step values; per-value count and repeat flag;
    /// padding side, switch and character; text; baseline alignment; and a read-only validity flag.
    /// </summary>
    public interface ISequencePart
    {
        SequenceType SequenceType { get; }

        int NumberOfEach { get; set; }

        string StartValue { get; set; }

        string EndValue { get; set; }

        int StepNo { get; set; }

        bool RepeatedNumberGeneration { get; set; }

        bool IsLeftPadding { get; set; }

        bool IsPaddingEnabled { get; set; }

        string PaddingChar { get; set; }

        string Text { get; set; }

        BaselineAlignment BaselineAlignment { get; set; }

        bool IsValid { get; }
    }
}
