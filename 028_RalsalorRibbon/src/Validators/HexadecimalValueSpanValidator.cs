/*
 * Adds a resource message format and a Hexadecimal-only applicability check to the behaviour
 * inherited from HexadecimalValueSpanValidatorBase.
 */
using Ralsalor.Business.Service;
using Ralsalor.Core.Validators;
using Ralsalor.Ribbon.Properties;

namespace Ralsalor.Ribbon.Validators
{
    public class HexadecimalValueSpanValidator : HexadecimalValueSpanValidatorBase, ISimpleSequenceValueValidator
    {
        protected override string MessageSpan => Resources.HexadecimalSpanErrorMessageFormat;

        /// <inheritdoc />
        public bool CanBeUsed(SequenceType type)
        {
            // Decimal and every other sequence type make this validator inapplicable.
            return type == SequenceType.Hexadecimal;
        }
    }
}
