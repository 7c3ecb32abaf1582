/*
 * A ListBox behavior that scrolls the newly selected item into view whenever the selection changes
 * to a non-null item. It subscribes on attach and removes the same static handler on detach.
 */
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace Ralsalor.Core.Attached
{
    public class ScrollIntoViewForListBox : Behavior<ListBox>
    {
        protected override void OnAttached()
        {
            base.OnAttached();

            this.AssociatedObject.SelectionChanged += AssociatedObject_SelectionChanged;
        }

        private static void AssociatedObject_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ListBox listBox && listBox.SelectedItem != null)
            {
                // The scroll is queued on the dispatcher so it runs after the selection change has
                // finished. The item is checked again because the selection may be cleared before
                // the queued action runs.
                listBox.Dispatcher.BeginInvoke((System.Action)(() =>
                {
                    listBox.UpdateLayout();
                    if (listBox.SelectedItem != null)
                    {
                        listBox.ScrollIntoView(listBox.SelectedItem);
                    }
                }));
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            this.AssociatedObject.SelectionChanged -= AssociatedObject_SelectionChanged;
        }
    }
}
