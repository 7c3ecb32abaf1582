/*
 * Adds a resource message format and a Decimal-only applicability check to the behaviour inherited
 * from DecimalValueSpanValidatorBase.
 */
using Ralsalor.Business.Service;
using Ralsalor.Core.Validators;
using Ralsalor.Ribbon.Properties;

namespace Ralsalor.Ribbon.Validators
{
    public class DecimalValueSpanValidator : DecimalValueSpanValidatorBase, ISimpleSequenceValueValidator
    {
        protected override string MessageSpan => Resources.DecimalSpanErrorMessageFormat;

        /// <inheritdoc />
        public bool CanBeUsed(SequenceType type)
        {
            // Any other sequence type, Hexadecimal included, makes this validator inapplicable.
            return type == SequenceType.Decimal;
        }
    }
}
