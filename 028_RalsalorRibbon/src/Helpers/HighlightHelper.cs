/*
 * Provides an attached boolean property that drives a grid-size picker. Any change to the property
 * on a RadButton whose data context is an IGridSelectorButtonViewModel highlights a rectangle of
 * items in the enclosing ItemsControl, from the first row and column up to that button's cell. The
 * callback also copies that cell's row and column into the control's MarkerGridSelectorViewModel.
 * The control's MouseLeave handler clears every highlight and resets both counts to zero.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Ralsalor.Ribbon.ViewModels;
using Telerik.Windows.Controls;

namespace Ralsalor.Ribbon.Helpers
{
    public static class HighlightHelper
    {
        public static readonly DependencyProperty HighlightProperty =
            DependencyProperty.RegisterAttached(
                "Highlight",
                typeof(bool),
                typeof(HighlightHelper),
                new PropertyMetadata(
                    false,
                    HighlightHelper.OnHighlightPropertyChangedCallback));

        /// <summary>
        /// Runs on every change, true or false, so leaving a button recomputes the highlights as
        /// well as entering one.
        /// </summary>
        private static void OnHighlightPropertyChangedCallback(
            DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var dc = (dependencyObject as RadButton)?.DataContext as IGridSelectorButtonViewModel;
            if(dc == null)
            {
                return;
            }

            var itemsControl = dependencyObject.GetParentOfType<ItemsControl>();
            if(itemsControl == null)
            {
                return;
            }
            
            // Removing the handler before adding it keeps exactly one subscription however often
            // the callback fires.
            itemsControl.MouseLeave -= OnItemsLeave;
            itemsControl.MouseLeave += OnItemsLeave;
            
            foreach(var item in itemsControl.Items.OfType<IGridSelectorButtonViewModel>())
            {
                // With the pointer on row 2, column 3, every item with row ≤ 2 and column ≤ 3
                // lights up; if the control no longer has the mouse, every item is cleared.
                item.IsHighlighted = 
                    item.Parameter.Row <= dc.Parameter.Row && 
                    item.Parameter.Column <= dc.Parameter.Column &&
                    itemsControl.IsMouseOver;
            }

            ClearSelectionField(itemsControl, dc.Parameter.Row, dc.Parameter.Column);
        }

        /// <summary>
        /// Does nothing unless the element's data context is a MarkerGridSelectorViewModel.
        /// </summary>
        private static void ClearSelectionField(FrameworkElement element, int row, int column)
        {
            if(!(element.DataContext is MarkerGridSelectorViewModel selectableViewModel))
            {
                return;
            }

            selectableViewModel.SelectedRowsQty = row;
            selectableViewModel.SelectedColumnsQty = column;
        }

        private static void OnItemsLeave(object sender, MouseEventArgs e)
        {
            if(!(sender is ItemsControl itemsControl))
            {
                return;
            }

            foreach(var item in itemsControl.Items.OfType<IGridSelectorButtonViewModel>())
            {
                item.IsHighlighted = false;
            }
            
            ClearSelectionField(itemsControl, 0, 0);
        }
        
        public static void SetHighlight(DependencyObject element, bool value)
        {
            element.SetValue(HighlightProperty, value);
        }

        public static bool GetHighlight(DependencyObject element)
        {
            return (bool)element.GetValue(HighlightProperty);
        }

        /// <summary>
        /// Walks the visual tree upward from the element's parent and returns the nearest ancestor
        /// of type T, or null if none is found.
        /// </summary>
        private static T GetParentOfType<T>(this DependencyObject element)
            where T : DependencyObject
        {
            if(element == null)
            {
                return default(T);
            }

            var parent = default(T);
            
            var tmp = VisualTreeHelper.GetParent(element);
            do
            {
                // Only FrameworkElement ancestors can match, because any other visual becomes null
                // before the type test.
                if((tmp as FrameworkElement) is T)
                {
                    parent = (T)tmp;
                    break;
                }
                tmp = VisualTreeHelper.GetParent(tmp);
            } while (tmp != null);

            return parent;
        }
    }
}
