// Stand-in for Telerik UI for WPF (Telerik.Windows.DragDrop.Behaviors), written from the project's
// callers (parts 002, 012, 022, 034, 037): the list box drag-and-drop behavior the parts subclass,
// its drag state, and the attached property that puts a behavior on a list.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Telerik.Windows.DragDrop.Behaviors
{
    /// <summary>
    /// What is being dragged, from where, and where it would land.
    /// </summary>
    public class DragDropState
    {
        public IEnumerable DraggedItems { get; set; }

        public IList SourceItemsSource { get; set; }

        public IList DestinationItemsSource { get; set; }

        /// <summary>
        /// The position in the destination the items go to; the item count means the end.
        /// </summary>
        public int InsertIndex { get; set; }

        public bool IsSameControl { get; set; }
    }

    /// <summary>
    /// Decides whether a list's items may be dragged and dropped, and does the drop: reordering
    /// within the list (when AllowReorder), inserting into another list, and removing moved items
    /// from the source once a drop to another list has completed.
    /// </summary>
    public class ListBoxDragDropBehavior : DependencyObject
    {
        public bool AllowReorder { get; set; } = true;

        public virtual bool CanStartDrag(DragDropState state)
        {
            return state.DraggedItems != null && state.DraggedItems.Cast<object>().Any();
        }

        public virtual bool CanDrop(DragDropState state)
        {
            if (state.DestinationItemsSource == null || state.DestinationItemsSource.IsReadOnly)
            {
                return false;
            }
            return !state.IsSameControl || AllowReorder;
        }

        public virtual void Drop(DragDropState state)
        {
            var destination = state.DestinationItemsSource;
            if (state.IsSameControl)
            {
                if (!AllowReorder)
                {
                    return;
                }
                var dragged = state.DraggedItems.Cast<object>().ToList();
                var index = state.InsertIndex;
                foreach (var item in dragged)
                {
                    var oldIndex = destination.IndexOf(item);
                    if (oldIndex >= 0 && oldIndex < index)
                    {
                        index--;
                    }
                    destination.Remove(item);
                }
                InsertItems(destination, index, dragged);
                return;
            }

            var items = IsMovingItems(state) ? state.DraggedItems.Cast<object>().ToList() : CopyDraggedItems(state);
            InsertItems(destination, state.InsertIndex, items);
        }

        /// <summary>
        /// Called on the source list's behavior after a drop: items moved to another list leave
        /// the source.
        /// </summary>
        public virtual void DragDropCompleted(DragDropState state)
        {
            if (state.IsSameControl || !IsMovingItems(state) || state.SourceItemsSource == null)
            {
                return;
            }
            foreach (var item in state.DraggedItems.Cast<object>().ToList())
            {
                state.SourceItemsSource.Remove(item);
            }
        }

        protected virtual bool IsMovingItems(DragDropState state)
        {
            return true;
        }

        /// <summary>
        /// The items to insert when copying; by default the dragged items themselves.
        /// </summary>
        protected virtual IEnumerable<object> CopyDraggedItems(DragDropState state)
        {
            return state.DraggedItems.Cast<object>().ToList();
        }

        protected void InsertItems(IList destination, int index, IEnumerable<object> items)
        {
            foreach (var item in items)
            {
                if (index < 0 || index >= destination.Count)
                {
                    destination.Add(item);
                    index = destination.Count;
                }
                else
                {
                    destination.Insert(index++, item);
                }
            }
        }
    }

    /// <summary>
    /// Puts a ListBoxDragDropBehavior on an items control: dragging its selected items (or the
    /// one under the mouse) and dropping onto it, both as the behaviors decide.
    /// </summary>
    public static class ListBoxDragDrop
    {
        public static readonly DependencyProperty BehaviorProperty = DependencyProperty.RegisterAttached(
            "Behavior", typeof(ListBoxDragDropBehavior), typeof(ListBoxDragDrop), new PropertyMetadata(null, OnBehaviorChanged));

        private static readonly DependencyProperty DragStartProperty = DependencyProperty.RegisterAttached(
            "DragStart", typeof(Point?), typeof(ListBoxDragDrop), new PropertyMetadata(null));

        public static ListBoxDragDropBehavior GetBehavior(DependencyObject element) => (ListBoxDragDropBehavior)element.GetValue(BehaviorProperty);

        public static void SetBehavior(DependencyObject element, ListBoxDragDropBehavior value) => element.SetValue(BehaviorProperty, value);

        private sealed class Payload
        {
            public ItemsControl Source;
            public List<object> Items;
            public ItemsControl DroppedOn;
        }

        private static void OnBehaviorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is ItemsControl list))
            {
                return;
            }
            list.PreviewMouseLeftButtonDown -= OnMouseDown;
            list.PreviewMouseMove -= OnMouseMove;
            list.DragOver -= OnDragOver;
            list.Drop -= OnDrop;
            if (e.NewValue == null)
            {
                return;
            }
            list.AllowDrop = true;
            list.PreviewMouseLeftButtonDown += OnMouseDown;
            list.PreviewMouseMove += OnMouseMove;
            list.DragOver += OnDragOver;
            list.Drop += OnDrop;
        }

        private static void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            var list = (ItemsControl)sender;
            list.SetValue(DragStartProperty, e.GetPosition(list));
        }

        private static void OnMouseMove(object sender, MouseEventArgs e)
        {
            var list = (ItemsControl)sender;
            var start = (Point?)list.GetValue(DragStartProperty);
            if (e.LeftButton != MouseButtonState.Pressed || start == null)
            {
                return;
            }
            var offset = e.GetPosition(list) - start.Value;
            if (System.Math.Abs(offset.X) < SystemParameters.MinimumHorizontalDragDistance
                && System.Math.Abs(offset.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }
            list.ClearValue(DragStartProperty);

            var container = ItemsControl.ContainerFromElement(list, e.OriginalSource as DependencyObject);
            if (container == null)
            {
                return;
            }
            var underMouse = list.ItemContainerGenerator.ItemFromContainer(container);
            var items = list is ListBox listBox && listBox.SelectedItems.Contains(underMouse)
                ? listBox.SelectedItems.Cast<object>().ToList()
                : new List<object> { underMouse };

            var behavior = GetBehavior(list);
            var state = new DragDropState { DraggedItems = items, SourceItemsSource = SourceOf(list), InsertIndex = -1 };
            if (behavior == null || !behavior.CanStartDrag(state))
            {
                return;
            }

            var payload = new Payload { Source = list, Items = items };
            System.Windows.DragDrop.DoDragDrop(list, new DataObject(typeof(Payload), payload), DragDropEffects.Copy | DragDropEffects.Move);
            if (payload.DroppedOn != null)
            {
                state.IsSameControl = payload.DroppedOn == list;
                state.DestinationItemsSource = SourceOf(payload.DroppedOn);
                behavior.DragDropCompleted(state);
            }
        }

        private static void OnDragOver(object sender, DragEventArgs e)
        {
            var state = StateFor((ItemsControl)sender, e);
            e.Effects = state != null && GetBehavior((ItemsControl)sender).CanDrop(state) ? DragDropEffects.Move : DragDropEffects.None;
            e.Handled = true;
        }

        private static void OnDrop(object sender, DragEventArgs e)
        {
            var list = (ItemsControl)sender;
            var state = StateFor(list, e);
            var behavior = GetBehavior(list);
            if (state == null || !behavior.CanDrop(state))
            {
                e.Effects = DragDropEffects.None;
                return;
            }
            behavior.Drop(state);
            ((Payload)e.Data.GetData(typeof(Payload))).DroppedOn = list;
            e.Effects = DragDropEffects.Move;
            e.Handled = true;
        }

        private static DragDropState StateFor(ItemsControl target, DragEventArgs e)
        {
            if (!(e.Data.GetData(typeof(Payload)) is Payload payload))
            {
                return null;
            }

            var index = target.Items.Count;
            var container = ItemsControl.ContainerFromElement(target, e.OriginalSource as DependencyObject) as FrameworkElement;
            if (container != null)
            {
                index = target.ItemContainerGenerator.IndexFromContainer(container);
                if (e.GetPosition(container).Y > container.ActualHeight / 2)
                {
                    index++;
                }
            }

            return new DragDropState
            {
                DraggedItems = payload.Items,
                SourceItemsSource = SourceOf(payload.Source),
                DestinationItemsSource = SourceOf(target),
                InsertIndex = index,
                IsSameControl = payload.Source == target
            };
        }

        private static IList SourceOf(ItemsControl list) => list.ItemsSource as IList ?? (list.ItemsSource == null ? list.Items : null);
    }
}
