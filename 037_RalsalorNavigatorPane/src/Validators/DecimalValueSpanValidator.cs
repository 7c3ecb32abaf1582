using Ralsalor.Core.Validators;
using Ralsalor.Core.ViewModels;
using Ralsalor.NavigatorPane.Properties;

namespace Ralsalor.NavigatorPane.Validators
{
    /// <summary>
    /// Validator of span value for decimal sequence
    /// </summary>
    public class DecimalValueSpanValidator : DecimalValueSpanValidatorBase, IAdvancedSequenceValidator
    {
        /// <inheritdoc />
        protected override string MessageSpan => Resources.DecimalSpanErrorMessageFormat;

        /// <inheritdoc />
        public bool CanBeUsed(SequenceType type) => type == SequenceType.Decimal;
    }
}
