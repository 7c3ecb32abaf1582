/*
 * Decimal combo box view model that shows zero as AUTO and reads typed numbers in the current
 * culture.
 */
using System;
using System.Globalization;
using Prism.Commands;
using Prism.Events;

namespace Ralsalor.Core.ViewModels
{
    using System;

    public class DecimalRibbonComboViewModel : EditableRibbonComboViewModel<decimal?>
    {
        private static readonly string AutoSize = "AUTO";

        public DecimalRibbonComboViewModel(int selectedItemIndex, IEventAggregator eventAggregator, params RibbonComboBoxItemViewModel<decimal?>[] items) : base(selectedItemIndex, eventAggregator, items)
        {
        }

        public DecimalRibbonComboViewModel(int maxWidth, int? selectedItemIndex, DelegateCommand<decimal?> command, IEventAggregator eventAggregator, params RibbonComboBoxItemViewModel<decimal?>[] items) : base(maxWidth, selectedItemIndex, command, eventAggregator, items)
        {
        }

        protected override string ToText(decimal? parameter)
        {
            if (parameter != null && parameter == 0)
            {
                return AutoSize;
            }

            return parameter?.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Empty text gives null and AUTO gives 0. Other text is parsed after trailing m characters
        /// and surrounding spaces are removed, so "12.5m" becomes 12.5.
        /// </summary>
        protected override decimal? ToParameter(string parameterText)
        {
            if (string.IsNullOrEmpty(parameterText))
            {
                return null;
            }

            if (parameterText == AutoSize)
            {
                return (decimal)0;
            }

            // Unparsable text throws. The UserText setter calls this after storing the text, so
            // the exception leaves that setter.
            if (!decimal.TryParse(parameterText.TrimEnd('m').Trim(), NumberStyles.Any, CultureInfo.CurrentCulture, out decimal parameter))
            {
                throw new ArgumentException("Should be number.");
            }

            // Numbers outside 0 to 2982 give null, and the UserText setter runs no command for
            // null.
            if (parameter < 0 || parameter > 2982)
            {
                return null;
            }

            return parameter;
        }
    }
}
