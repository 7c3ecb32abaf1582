/*
 * Makes enums round-trip as invariant integer text. ConvertTo writes the underlying number, and
 * ConvertFrom reads numeric strings itself and passes everything else, such as names, to
 * EnumConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Norbeza.Infrastructure.Serializers.Conversion
{
    /// <summary>
    /// Converts an enum to and from its numeric value, the form in which it is saved; names are
    /// still read.
    /// </summary>
    public class ConverterEnum : EnumConverter
    {
        public ConverterEnum(Type type) : base(type)
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null && EnumType.IsInstanceOfType(value))
            {
                // Convert.ToInt64 accepts any underlying integer type, so a member whose value is
                // 3 is written as "3".
                return Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text && long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number))
            {
                // Enum.ToObject also accepts numbers that no member defines, so "99" gives an
                // undefined value instead of failing.
                return Enum.ToObject(EnumType, number);
            }

            return base.ConvertFrom(context, culture, value);
        }
    }
}
