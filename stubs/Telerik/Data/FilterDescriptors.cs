// Stand-in for Telerik UI for WPF (Telerik.Windows.Data), written from the project's callers (part
// 034's grid state service): the operator/value filter that a column's field filter holds.
using System;
using System.ComponentModel;
using System.Globalization;

namespace Telerik.Windows.Data
{
    public enum FilterOperator
    {
        IsLessThan,
        IsLessThanOrEqualTo,
        IsEqualTo,
        IsNotEqualTo,
        IsGreaterThanOrEqualTo,
        IsGreaterThan,
        StartsWith,
        EndsWith,
        Contains,
        DoesNotContain,
        IsContainedIn,
        IsNotContainedIn,
        IsNull,
        IsNotNull,
        IsEmpty,
        IsNotEmpty
    }

    public enum FilterCompositionLogicalOperator
    {
        And,
        Or
    }

    /// <summary>
    /// Compares a value with Value by Operator. It is active once Value is set (anything but
    /// UnsetValue).
    /// </summary>
    public class OperatorValueFilterDescriptorBase : INotifyPropertyChanged
    {
        public static readonly object UnsetValue = new object();

        private FilterOperator _operator = FilterOperator.IsEqualTo;
        private object _value = UnsetValue;
        private bool _isCaseSensitive;

        public event PropertyChangedEventHandler PropertyChanged;

        public FilterOperator Operator
        {
            get => _operator;
            set => Set(ref _operator, value, nameof(Operator));
        }

        public object Value
        {
            get => _value;
            set => Set(ref _value, value, nameof(Value));
        }

        public bool IsCaseSensitive
        {
            get => _isCaseSensitive;
            set => Set(ref _isCaseSensitive, value, nameof(IsCaseSensitive));
        }

        public bool IsActive => !ReferenceEquals(_value, UnsetValue);

        internal void Clear()
        {
            Operator = FilterOperator.IsEqualTo;
            Value = UnsetValue;
            IsCaseSensitive = false;
        }

        internal bool Satisfies(object value)
        {
            var comparison = IsCaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            var text = value?.ToString() ?? string.Empty;
            var filterText = _value?.ToString() ?? string.Empty;
            switch (Operator)
            {
                case FilterOperator.IsNull:
                    return value == null;
                case FilterOperator.IsNotNull:
                    return value != null;
                case FilterOperator.IsEmpty:
                    return value is string emptyText && emptyText.Length == 0;
                case FilterOperator.IsNotEmpty:
                    return !(value is string nonEmptyText && nonEmptyText.Length == 0);
                case FilterOperator.StartsWith:
                    return text.StartsWith(filterText, comparison);
                case FilterOperator.EndsWith:
                    return text.EndsWith(filterText, comparison);
                case FilterOperator.Contains:
                    return text.IndexOf(filterText, comparison) >= 0;
                case FilterOperator.DoesNotContain:
                    return text.IndexOf(filterText, comparison) < 0;
                case FilterOperator.IsContainedIn:
                    return filterText.IndexOf(text, comparison) >= 0;
                case FilterOperator.IsNotContainedIn:
                    return filterText.IndexOf(text, comparison) < 0;
                case FilterOperator.IsEqualTo:
                    return Compare(value) == 0;
                case FilterOperator.IsNotEqualTo:
                    return Compare(value) != 0;
                case FilterOperator.IsLessThan:
                    return Compare(value) < 0;
                case FilterOperator.IsLessThanOrEqualTo:
                    return Compare(value) <= 0;
                case FilterOperator.IsGreaterThan:
                    return Compare(value) > 0;
                case FilterOperator.IsGreaterThanOrEqualTo:
                    return Compare(value) >= 0;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Strings compare as text (case as IsCaseSensitive says); other values compare after
        /// Value is converted to the value's type.
        /// </summary>
        private int Compare(object value)
        {
            if (value == null || _value == null)
            {
                return value == null ? (_value == null ? 0 : -1) : 1;
            }
            if (value is string || _value is string)
            {
                return string.Compare(value.ToString(), _value.ToString(),
                    IsCaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
            }
            var filterValue = _value.GetType() == value.GetType()
                ? _value
                : Convert.ChangeType(_value, value.GetType(), CultureInfo.InvariantCulture);
            return ((IComparable)value).CompareTo(filterValue);
        }

        private void Set<T>(ref T field, T value, string propertyName)
        {
            if (Equals(field, value))
            {
                return;
            }
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
