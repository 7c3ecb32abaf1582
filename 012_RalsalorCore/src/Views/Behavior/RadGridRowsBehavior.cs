/*
 * Attached property that writes one-based row numbers into the RowHeaderTxt text block of each
 * RadGridView row. Setting it to true subscribes a RowLoaded handler and an ItemsChanged handler
 * on the grid's item generator. Each handler captures the grid and itself, so it can unsubscribe
 * when it later finds the property false. Setting it to false subscribes nothing and relies on
 * that self-removal.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Ralsalor.Core.Helpers;

namespace Ralsalor.Core.Views.Behavior
{
    public static class RadGridRowsBehavior
    {
        public static readonly DependencyProperty DisplayRowNumberProperty =
            DependencyProperty.RegisterAttached("DisplayRowNumber", typeof(bool), typeof(RadGridRowsBehavior),
            new FrameworkPropertyMetadata(false, OnDisplayRowNumberChanged));

        public static bool GetDisplayRowNumber(DependencyObject target)
        {
            return (bool)target.GetValue(DisplayRowNumberProperty);
        }
        public static void SetDisplayRowNumber(DependencyObject target, bool value)
        {
            target.SetValue(DisplayRowNumberProperty, value);
        }

        private static void OnDisplayRowNumberChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            var dataGrid = target as RadGridView;
            if ((bool)e.NewValue == false)
            {
                return;
            }

            // The variable is declared null first so the lambda can refer to itself when passing
            // the handler on for removal.
            EventHandler<RowLoadedEventArgs> loadedRowHandler = null;
            loadedRowHandler = (sender, ea) =>
            {
                OnRowLoaded(ea, dataGrid, loadedRowHandler);
            };

            if (dataGrid == null)
            {
                return;
            }
            dataGrid.RowLoaded += loadedRowHandler;

            ItemsChangedEventHandler itemsChangedEventHandler = null;
            itemsChangedEventHandler = (sender, ea) =>
            {
                OnItemsChanged(dataGrid, itemsChangedEventHandler);
            };

            dataGrid.ItemContainerGenerator.ItemsChanged += itemsChangedEventHandler;
        }

        private static void OnRowLoaded(GridViewRowItemEventArgs ea, GridViewDataControl dataGrid, EventHandler<RowLoadedEventArgs> loadedRowHandler)
        {
            if (!GetDisplayRowNumber(dataGrid))
            {
                if (dataGrid != null)
                {
                    dataGrid.RowLoaded -= loadedRowHandler;
                }
                return;
            }

            // Rows whose template has no text block named RowHeaderTxt are left unnumbered.
            var textBlock = (ea.Row).ChildrenOfType<TextBlock>().FirstOrDefault(z => z.Name == "RowHeaderTxt");

            if (textBlock == null)
            {
                return;
            }

            if (dataGrid == null)
            {
                return;
            }

            // IndexOf returns -1 for an item not in Items, which gives 0, and 0 is shown as a
            // single space.
            int number = dataGrid.Items.IndexOf(((RadRowItem)ea.Row).Item) + 1;
            // Numbers are padded to the digit count of the item count. With 45 items, the third
            // row shows "3 ".
            int lenght = dataGrid.Items.Count.ToString(CultureInfo.InvariantCulture).Length;

            textBlock.Text = (number == 0 ? " " : number.ToString(CultureInfo.InvariantCulture)).PadRight(lenght, ' ');
        }

        private static void OnItemsChanged(BaseItemsControl dataGrid, ItemsChangedEventHandler itemsChangedEventHandler)
        {
            if (!GetDisplayRowNumber(dataGrid))
            {
                dataGrid.ItemContainerGenerator.ItemsChanged -= itemsChangedEventHandler;
                return;
            }

            // Renumbers the rows currently in the visual tree after items change, without the
            // padding used when a row loads.
            foreach (GridViewRow row in VisualHelpers.GetVisualChildCollection<GridViewRow>(dataGrid))
            {
                var textBlock = row.ChildrenOfType<TextBlock>().FirstOrDefault(z => z.Name == "RowHeaderTxt");
                if (textBlock != null)
                {
                    textBlock.Text = (dataGrid.Items.IndexOf(((RadRowItem)row).Item) + 1).ToString(CultureInfo.InvariantCulture);
                }
            }
        }
    }
}
