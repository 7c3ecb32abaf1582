using System;
using System.ComponentModel;
using System.Reflection;

namespace MarkOnline.Core.Extensions
{
    /// <summary>
    /// Display names of enum values.
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>
        /// Returns the value's DescriptionAttribute text, or its name when it has none.
        /// </summary>
        public static string GetEnumDescription(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attribute = field?.GetCustomAttribute<DescriptionAttribute>();
            return attribute?.Description ?? value.ToString();
        }
    }
}
