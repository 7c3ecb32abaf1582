/*
 * Validates Decimal sequence values with a regex. Empty input gets the message passed to the
 * constructor, and invalid input gets a shared resource message.
 */
using System;
using Ralsalor.Business.Service;
using Ralsalor.Core.Validators;
using Ralsalor.Ribbon.Properties;

namespace Ralsalor.Ribbon.Validators
{
    public class DecimalValueValidator : RegexValueValidatorBase, ISimpleSequenceValueValidator
    {
        private readonly string messageRequired;

        public DecimalValueValidator(string messageRequired)
        {
            this.messageRequired = messageRequired;
        }

        /// <inheritdoc />
        public bool CanBeUsed(SequenceType type)
        {
            return type == SequenceType.Decimal;
        }

        /// <summary>
        /// Accepts one or more ASCII digits, or 0x/0X followed by zero or more hex digits. "42",
        /// "0x1F" and "0x" match, while "-5" and "1.5" do not.
        /// </summary>
        protected override string RegexPattern => "^([0-9]+|0[xX][0-9a-fA-F]*)$";

        protected override string MessageEmpty => messageRequired;

        protected override string MessageInvalid => Resources.InvalidValueErrorMessage;
    }
}
