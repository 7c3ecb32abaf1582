/*
 * Validates a single padding character. Whether it applies comes from a boolean expression the
 * caller sets, not from the sequence type.
 */
using System;
using System.Linq.Expressions;
using Ralsalor.Business.Service;
using Ralsalor.Core.Validators;
using Ralsalor.Ribbon.Properties;

namespace Ralsalor.Ribbon.Validators
{
    public class PaddingCharacterValidator : RegexValueValidatorBase, ISimpleSequenceValueValidator
    {
        private Expression<Func<bool>> blockingProperty;
        public Expression<Func<bool>> BlockingProperty
        {
            get => blockingProperty;
            set => blockingProperty = value;
        }


        /// <inheritdoc />
        public bool CanBeUsed(SequenceType type)
        {
            // BlockingProperty must be set first. It is compiled and invoked on each call, and the
            // type argument is ignored.
            return BlockingProperty.Compile()();
        }

        /// <summary>
        /// Exactly one character that is not a tab, line feed or carriage return. "0" passes and
        /// "00" fails.
        /// </summary>
        protected override string RegexPattern => "^[^\t\n\r]$";

        protected override string MessageEmpty => Resources.PaddingCharRequiredErrorMessage;

        protected override string MessageInvalid => Resources.InvalidValueErrorMessage;
    }
}
