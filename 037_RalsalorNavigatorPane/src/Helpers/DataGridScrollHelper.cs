using System;
using System.Windows;
using System.Windows.Controls;

namespace Ralsalor.NavigatorPane.Helpers
{
    /// <summary>
    /// Helper class. It allows to scroll to current index in datagrid
    /// </summary>
    public class DataGridScrollHelper : DependencyObject
    {
        /// <summary>
        /// Read <see cref="bool" /> from DependencyProperty
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool GetAutoScrollToCurrentItem(DependencyObject obj)
        {
            return (bool)obj.GetValue(AutoScrollToCurrentItemProperty);
        }


        /// <summary>
        /// Set <see cref="bool"/> to the DependencyProperty
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="value"></param>
        public static void SetAutoScrollToCurrentItem(DependencyObject obj, bool value)
        {
            obj.SetValue(AutoScrollToCurrentItemProperty, value);
        }

        public static readonly DependencyProperty AutoScrollToCurrentItemProperty =
            DependencyProperty.RegisterAttached("AutoScrollToCurrentItem", typeof(bool), typeof(DataGridScrollHelper), new UIPropertyMetadata(false, OnAutoScrollToCurrentItemChanged));

        private static readonly DependencyProperty AutoScrollHandlerProperty =
            DependencyProperty.RegisterAttached("AutoScrollHandler", typeof(EventHandler), typeof(DataGridScrollHelper), new PropertyMetadata(null));

        /// <summary>
        /// Set value to DependencyProperties
        /// </summary>
        /// <param name="element"></param>
        /// <param name="value"></param>
        public static void SetForceScrollTarget(DependencyObject element, object value)
        {
            element.SetValue(ForceScrollTargetProperty, value);
        }

        /// <summary>
        /// Get value from DependencyProperty
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static object GetForceScrollTarget(DependencyObject element)
        {
            return element.GetValue(ForceScrollTargetProperty);
        }

        public static readonly DependencyProperty ForceScrollTargetProperty =
        DependencyProperty.RegisterAttached("ForceScrollTarget", typeof(object), typeof(DataGridScrollHelper), new PropertyMetadata(null, OnForceScrollTargetChanged));

        /// <summary>
        /// This method is called when AutoScrollToCurrentItem property is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void OnAutoScrollToCurrentItemChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Applies only to a DataGrid whose Items is not null. On any other element the
            // property has no effect.
            if (sender is DataGrid { Items: { } items } dataGrid)
            {
                var bAutoScrollEnabled = (bool)e.NewValue;

                if (bAutoScrollEnabled)
                {
                    // The handler reads CurrentPosition each time the current item changes, so it
                    // always scrolls to the latest position.
                    EventHandler handler = (obj, args) => OnAutoScrollToCurrentItem(dataGrid, dataGrid.Items.CurrentPosition);
                    // The handler is stored on the grid itself so that disabling can unsubscribe
                    // exactly this delegate.
                    dataGrid.SetValue(AutoScrollHandlerProperty, handler);
                    // The callback runs only when the value actually changes, so setting true
                    // twice does not add a second handler.
                    items.CurrentChanged += handler;
                }
                else if (dataGrid.GetValue(AutoScrollHandlerProperty) is EventHandler storedHandler)
                {
                    // If nothing was stored, for example when the value was false from the start,
                    // there is nothing to detach.
                    items.CurrentChanged -= storedHandler;
                    dataGrid.ClearValue(AutoScrollHandlerProperty);
                }
            }
        }

        /// <summary>
        /// This method scrolls down the datagrid to current index
        /// </summary>
        /// <param name="dataGrid"></param>
        /// <param name="index"></param>
        public static void OnAutoScrollToCurrentItem(DataGrid dataGrid, int index)
        {
            // CurrentPosition is -1 before the first item and equals Count after the last. Both
            // are skipped, so with 3 items only 0 to 2 scroll.
            if (dataGrid?.Items != null
                && dataGrid.Items.Count > index
                && index >= 0)
            {
                dataGrid.ScrollIntoView(dataGrid.Items[index]);
            }
        }

        private static void OnForceScrollTargetChanged(DependencyObject e, DependencyPropertyChangedEventArgs args)
        {
            // A null target is ignored. To scroll to the same item again, first set null, then set
            // the item, so the change fires.
            if (args.NewValue == null ||
                args.NewValue == args.OldValue)
            {
                return;
            }

            // Only a DataGrid is scrolled. Other elements just store the value.
            if (e is DataGrid dataGrid)
            {
                dataGrid.ScrollIntoView(args.NewValue);
            }
        }
    }
}
