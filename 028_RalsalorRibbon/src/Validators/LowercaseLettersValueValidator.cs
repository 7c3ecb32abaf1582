/*
 * Validates LowercaseLetters sequence values with a regex. Empty input gets the message passed to
 * the constructor, and invalid input gets a shared resource message.
 */
using Ralsalor.Business.Service;
using Ralsalor.Core.Validators;
using Ralsalor.Ribbon.Properties;

namespace Ralsalor.Ribbon.Validators
{
    public class LowercaseLettersValueValidator : RegexValueValidatorBase, ISimpleSequenceValueValidator
    {
        private readonly string messageRequired;

        public LowercaseLettersValueValidator(string messageRequired)
        {
            this.messageRequired = messageRequired;
        }

        /// <inheritdoc />
        public bool CanBeUsed(SequenceType type)
        {
            return type == SequenceType.LowercaseLetters;
        }

        /// <summary>
        /// Needs at least one character, and every character must be an ASCII letter from a to z.
        /// "abc" matches, while "aBc" and "ä" do not, and "" fails the + quantifier.
        /// </summary>
        protected override string RegexPattern => "^([a-z]+)$";

        protected override string MessageEmpty => messageRequired;

        protected override string MessageInvalid => Resources.InvalidValueErrorMessage;
    }
}
