using Ralsalor.Core.Validators;
using Ralsalor.Core.ViewModels;
using Ralsalor.NavigatorPane.Properties;

namespace Ralsalor.NavigatorPane.Validators
{
    /// <summary>
    /// Validator of span value for hexadecimal sequence
    /// </summary>
    public class HexadecimalValueSpanValidator : HexadecimalValueSpanValidatorBase, IAdvancedSequenceValidator
    {
        /// <inheritdoc />
        protected override string MessageSpan => Resources.HexadecimalSpanErrorMessageFormat;

        /// <inheritdoc />
        public bool CanBeUsed(SequenceType type) => type == SequenceType.Hexadecimal;
    }
}
