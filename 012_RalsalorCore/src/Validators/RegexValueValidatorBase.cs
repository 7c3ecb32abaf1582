using System;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Text.RegularExpressions;

namespace Ralsalor.Core.Validators
{
    /// <summary>
    /// Checks the text read through ValidationProperty: empty text and text the pattern does not
    /// match are errors named after the property. A valid value gives a result without member
    /// names.
    /// </summary>
    public abstract class RegexValueValidatorBase : IValueValidator
    {
        /// <summary>
        /// Property access such as () => StartValue; its member name is reported with the error.
        /// </summary>
        public Expression<Func<string>> ValidationProperty { get; set; }

        protected abstract string RegexPattern { get; }

        protected abstract string MessageEmpty { get; }

        protected abstract string MessageInvalid { get; }

        public ValidationResult Validate()
        {
            var memberNames = new[] { ValidatorMember.NameOf(ValidationProperty) };
            var value = ValidationProperty.Compile().Invoke();
            if (string.IsNullOrEmpty(value))
            {
                return new ValidationResult(MessageEmpty, memberNames);
            }

            return Regex.IsMatch(value, RegexPattern)
                ? new ValidationResult(null)
                : new ValidationResult(MessageInvalid, memberNames);
        }
    }

    internal static class ValidatorMember
    {
        public static string NameOf(Expression<Func<string>> property)
        {
            return ((MemberExpression)property.Body).Member.Name;
        }
    }
}
