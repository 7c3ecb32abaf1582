using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;

namespace Ralsalor.Core.Validators
{
    /// <summary>
    /// Checks that the lower and upper values of a sequence lie between 0 and the largest value a
    /// sequence can count to (long.MaxValue). Values that are empty or hold other characters than
    /// digits are left to the value validators. The first value out of range is reported, with
    /// MessageSpan formatted with the two limits.
    /// </summary>
    public abstract class ValueSpanValidatorBase : IValueValidator
    {
        public Expression<Func<string>> ValidationLowerProperty { get; set; }

        public Expression<Func<string>> ValidationUpperProperty { get; set; }

        /// <summary>
        /// Format with {0} for the lowest and {1} for the highest allowed value.
        /// </summary>
        protected abstract string MessageSpan { get; }

        protected abstract NumberStyles NumberStyle { get; }

        protected abstract string NumberFormat { get; }

        protected abstract bool IsDigit(char character);

        public ValidationResult Validate()
        {
            foreach (var property in new[] { ValidationLowerProperty, ValidationUpperProperty })
            {
                var value = property.Compile().Invoke();
                if (string.IsNullOrEmpty(value) || !value.All(IsDigit))
                {
                    continue;
                }

                // Digits that do not fit in an unsigned long are out of range as well.
                if (!ulong.TryParse(value, NumberStyle, CultureInfo.InvariantCulture, out var number) || number > long.MaxValue)
                {
                    var message = string.Format(CultureInfo.CurrentCulture, MessageSpan,
                        0L.ToString(NumberFormat, CultureInfo.InvariantCulture),
                        long.MaxValue.ToString(NumberFormat, CultureInfo.InvariantCulture));
                    return new ValidationResult(message, new[] { ValidatorMember.NameOf(property) });
                }
            }

            return new ValidationResult(null);
        }
    }

    /// <summary>
    /// Range check of decimal sequence values.
    /// </summary>
    public abstract class DecimalValueSpanValidatorBase : ValueSpanValidatorBase
    {
        protected override NumberStyles NumberStyle => NumberStyles.None;

        protected override string NumberFormat => "D";

        protected override bool IsDigit(char character) => character >= '0' && character <= '9';
    }

    /// <summary>
    /// Range check of hexadecimal sequence values.
    /// </summary>
    public abstract class HexadecimalValueSpanValidatorBase : ValueSpanValidatorBase
    {
        protected override NumberStyles NumberStyle => NumberStyles.AllowHexSpecifier;

        protected override string NumberFormat => "X";

        protected override bool IsDigit(char character) => Uri.IsHexDigit(character);
    }
}
