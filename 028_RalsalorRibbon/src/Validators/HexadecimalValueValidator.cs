/*
 * Validates Hexadecimal sequence values with a regex. Empty input gets the message passed to the
 * constructor, and invalid input gets a shared resource message.
 */
using Ralsalor.Business.Service;
using Ralsalor.Core.Validators;
using Ralsalor.Ribbon.Properties;

namespace Ralsalor.Ribbon.Validators
{
    public class HexadecimalValueValidator : RegexValueValidatorBase, ISimpleSequenceValueValidator
    {
        private readonly string messageRequired;

        public HexadecimalValueValidator(string messageRequired)
        {
            this.messageRequired = messageRequired;
        }

        /// <inheritdoc />
        public bool CanBeUsed(SequenceType type)
        {
            return type == SequenceType.Hexadecimal;
        }

        /// <summary>
        /// Both the 0x prefix and the digits are optional, so "", "0x", "ff" and "0XA0" all match,
        /// while "0g" fails on the g.
        /// </summary>
        protected override string RegexPattern => "^(0[xX])?[a-fA-F0-9]*$";

        protected override string MessageEmpty => messageRequired;

        protected override string MessageInvalid => Resources.InvalidValueErrorMessage;
    }
}
