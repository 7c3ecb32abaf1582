/*
 * Describes a request for a generated list of strings. It holds start and end values, a step,
 * optional padding with a chosen char on the left or right side, and the kind of sequence, and
 * GenerateSequences produces the list.
 */
using System.Collections.Generic;

namespace Ralsalor.Business.Service
{
    public enum SequenceType
    {
        /// <summary>
        /// Each later alias shares its value with one of these four names, for example Hexadecimal
        /// equals Hex (16), so turning a value into text may give either name.
        /// </summary>
        Dec = 0x0,
        Hex = 0x10,
        LowerCaseAZ = 0x1,
        CapitalAZ = 0x2,
        // The names the ribbon's sequence validators (Ralsalor.Ribbon) give these kinds.
        Decimal = Dec,
        Hexadecimal = Hex,
        LowercaseLetters = LowerCaseAZ,
        UppercaseLetters = CapitalAZ
    }

    public interface ISequenceRequest
    {
        string StartValue { get; set; }
        string EndValue { get; set; }
        int StepNo { get; set; }
        bool IsPaddingEnabled { get; set; }
        char PaddingChar { get; set; }
        bool RightSidePadding { get; set; }
        SequenceType SequenceType { get; set; }

        IList<string> GenerateSequences();
    }
}
