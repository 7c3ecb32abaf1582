// Stand-in for Telerik UI for WPF, written from the project's callers: the plain controls the parts
// use (buttons, list box, combo boxes with filtering, ribbon backstage and quick access toolbar),
// the ribbon enums, the tree view edit event arguments, the localization manager and the
// visual-tree helper.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Telerik.Windows
{
    public class RadRoutedEventArgs : RoutedEventArgs
    {
        public RadRoutedEventArgs()
        {
        }

        public RadRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
        {
        }
    }
}

namespace Telerik.Windows.Controls.RibbonView
{
    public enum ButtonSize
    {
        Small,
        Medium,
        Large
    }
}

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// When a ribbon element shrinks to a smaller size as its group gets smaller.
    /// </summary>
    public enum CollapseThreshold
    {
        Never,
        WhenGroupIsMedium,
        WhenGroupIsSmall
    }

    public class RadButton : Button
    {
    }

    public class RadToggleButton : ToggleButton
    {
    }

    /// <summary>
    /// A radio button that also raises the bubbling Activate event when it is clicked.
    /// </summary>
    public class RadRadioButton : RadioButton
    {
        public static readonly RoutedEvent ActivateEvent = EventManager.RegisterRoutedEvent(
            "Activate", RoutingStrategy.Bubble, typeof(EventHandler<RadRoutedEventArgs>), typeof(RadRadioButton));

        public event EventHandler<RadRoutedEventArgs> Activate
        {
            add => AddHandler(ActivateEvent, value);
            remove => RemoveHandler(ActivateEvent, value);
        }

        protected override void OnClick()
        {
            base.OnClick();
            RaiseEvent(new RadRoutedEventArgs(ActivateEvent, this));
        }
    }

    public class RadListBox : ListBox
    {
    }

    public class QuickAccessToolBar : ItemsControl
    {
    }

    public class RadRibbonBackstage : TabControl
    {
        protected override DependencyObject GetContainerForItemOverride() => new RadRibbonBackstageItem();

        protected override bool IsItemItsOwnContainerOverride(object item) => item is RadRibbonBackstageItem;
    }

    public class RadRibbonBackstageItem : TabItem
    {
    }

    /// <summary>
    /// A combo box that reports text changes through OnTextChanged and, when editable and given a
    /// FilteringBehavior, shows only the items the behavior matches to the typed text.
    /// </summary>
    public class RadComboBox : ComboBox
    {
        public static readonly DependencyProperty FilteringBehaviorProperty = DependencyProperty.Register(
            nameof(FilteringBehavior), typeof(ComboBoxFilteringBehavior), typeof(RadComboBox),
            new PropertyMetadata(null, OnFilteringBehaviorChanged));

        public ComboBoxFilteringBehavior FilteringBehavior
        {
            get => (ComboBoxFilteringBehavior)GetValue(FilteringBehaviorProperty);
            set => SetValue(FilteringBehaviorProperty, value);
        }

        private static void OnFilteringBehaviorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is ComboBoxFilteringBehavior oldBehavior)
            {
                oldBehavior.ComboBox = null;
            }
            if (e.NewValue is ComboBoxFilteringBehavior newBehavior)
            {
                newBehavior.ComboBox = (RadComboBox)d;
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == TextProperty)
            {
                OnTextChanged((string)e.OldValue, (string)e.NewValue);
            }
        }

        protected virtual void OnTextChanged(string oldValue, string newValue)
        {
            var behavior = FilteringBehavior;
            if (behavior == null || !IsEditable)
            {
                return;
            }

            // Indexes are taken over the unfiltered items, then only those items stay visible.
            Items.Filter = null;
            if (string.IsNullOrEmpty(newValue))
            {
                return;
            }
            var matches = new HashSet<object>(behavior.FindMatchingIndexes(newValue)
                .Where(i => i >= 0 && i < Items.Count)
                .Select(i => Items[i]));
            Items.Filter = item => matches.Contains(item);
            if (matches.Count > 0 && IsKeyboardFocusWithin)
            {
                IsDropDownOpen = true;
            }
        }
    }

    public class RadRibbonComboBox : RadComboBox
    {
    }

    /// <summary>
    /// Picks the items of a RadComboBox that match typed text: by default those whose text starts
    /// with it, ignoring case.
    /// </summary>
    public class ComboBoxFilteringBehavior : DependencyObject
    {
        public RadComboBox ComboBox { get; internal set; }

        public virtual List<int> FindMatchingIndexes(string text)
        {
            var result = new List<int>();
            var comboBox = ComboBox;
            if (comboBox == null)
            {
                return result;
            }

            var path = TextSearch.GetTextPath(comboBox);
            if (string.IsNullOrEmpty(path))
            {
                path = comboBox.DisplayMemberPath;
            }
            for (var i = 0; i < comboBox.Items.Count; i++)
            {
                var item = comboBox.Items[i];
                var value = string.IsNullOrEmpty(path) ? item : PropertyPathValue.Get(item, path);
                var itemText = value?.ToString() ?? string.Empty;
                if (itemText.StartsWith(text, StringComparison.OrdinalIgnoreCase))
                {
                    result.Add(i);
                }
            }
            return result;
        }
    }

    public class RadTreeViewItemEditedEventArgs : RadRoutedEventArgs
    {
        public RadTreeViewItemEditedEventArgs(object newValue, object oldValue, RoutedEvent routedEvent, object source)
            : base(routedEvent, source)
        {
            NewValue = newValue;
            OldValue = oldValue;
        }

        public object NewValue { get; }

        public object OldValue { get; }
    }

    /// <summary>
    /// The application's source of control texts; an application replaces Manager with its own
    /// subclass and answers keys in GetStringOverride.
    /// </summary>
    public class LocalizationManager
    {
        private static LocalizationManager _manager;

        public static LocalizationManager Manager
        {
            get => _manager ?? (_manager = new LocalizationManager());
            set => _manager = value;
        }

        public static string GetString(string key) => Manager.GetStringOverride(key);

        /// <summary>
        /// The stand-in has no texts of its own: null for every key.
        /// </summary>
        public virtual string GetStringOverride(string key) => null;
    }

    public static class ChildrenOfTypeExtensions
    {
        /// <summary>
        /// All visual descendants of the given type, depth first.
        /// </summary>
        public static IEnumerable<T> ChildrenOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            if (element == null || !(element is Visual || element is System.Windows.Media.Media3D.Visual3D))
            {
                yield break;
            }
            var count = VisualTreeHelper.GetChildrenCount(element);
            for (var i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(element, i);
                if (child is T match)
                {
                    yield return match;
                }
                foreach (var descendant in child.ChildrenOfType<T>())
                {
                    yield return descendant;
                }
            }
        }
    }

    /// <summary>
    /// Reads a simple property path ("Name", "A.B", "Data[3]", "[key]") from an object by
    /// reflection, the way a binding would.
    /// </summary>
    internal static class PropertyPathValue
    {
        public static object Get(object source, string path)
        {
            if (string.IsNullOrEmpty(path) || path == ".")
            {
                return source;
            }

            var current = source;
            var i = 0;
            while (current != null && i < path.Length)
            {
                if (path[i] == '.')
                {
                    i++;
                    continue;
                }
                if (path[i] == '[')
                {
                    var end = path.IndexOf(']', i);
                    var index = path.Substring(i + 1, end - i - 1).Trim();
                    current = GetIndexed(current, index);
                    i = end + 1;
                    continue;
                }
                var start = i;
                while (i < path.Length && path[i] != '.' && path[i] != '[')
                {
                    i++;
                }
                var name = path.Substring(start, i - start).Trim();
                var property = current.GetType().GetProperty(name);
                current = property?.GetValue(current, null);
            }
            return current;
        }

        private static object GetIndexed(object source, string index)
        {
            if (source is System.Collections.IList list && int.TryParse(index, out var position))
            {
                return position >= 0 && position < list.Count ? list[position] : null;
            }
            foreach (var property in source.GetType().GetProperties())
            {
                var parameters = property.GetIndexParameters();
                if (parameters.Length != 1)
                {
                    continue;
                }
                var type = parameters[0].ParameterType;
                if (type == typeof(int) && int.TryParse(index, out var number))
                {
                    return property.GetValue(source, new object[] { number });
                }
                if (type == typeof(string))
                {
                    return property.GetValue(source, new object[] { index });
                }
            }
            return null;
        }
    }
}
