/*
 * Drag-drop behavior for a RadListBox acting as a toolbox. Items can be dragged out only when
 * CanDrag is true, nothing can be dropped onto it, and its items are never reordered.
 */
using Telerik.Windows.DragDrop.Behaviors;
using System.Windows;

namespace Ralsalor.Core.Views.Behavior
{
    /// <summary>
    /// Used to copy Items from source <see cref="RadListBox"/> to target <see cref="RadListBox"/> without dragging.
    /// </summary>
    public class ToolboxListBoxDragDropBehavior : ListBoxDragDropBehavior
    {
        public static readonly DependencyProperty CanDragProperty =
            DependencyProperty.RegisterAttached("CanDrag", typeof(bool), typeof(ToolboxListBoxDragDropBehavior),
            new UIPropertyMetadata(false, CanDragPropertyChanged));

        public static void SetCanDrag(DependencyObject element, bool value)
        {
            element.SetValue(CanDragProperty, value);
        }

        public static bool GetCanDrag(DependencyObject element)
        {
            return (bool)element.GetValue(CanDragProperty);
        }

        public bool CanDrag
        {
            get;
            set;
        }

        private static void CanDragPropertyChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
        {
            // Any non-bool value counts as false, and the value reaches the instance property only
            // when the target is the behavior itself.
            bool newValue = args.NewValue is bool && (bool)args.NewValue;

            if (target is ToolboxListBoxDragDropBehavior behavior)
            {
                behavior.CanDrag = newValue;
            }
        }

        public ToolboxListBoxDragDropBehavior()
        {
            AllowReorder = false;
        }

        public override bool CanDrop(DragDropState state)
        {
            return false;
        }

        public override bool CanStartDrag(DragDropState state)
        {
            // Both CanDrag and the base checks must allow the drag.
            return CanDrag && base.CanStartDrag(state);
        }

        /// <summary>
        /// Returning false marks every drag as not moving items, so the base behavior leaves them
        /// in the source list.
        /// </summary>
        protected override bool IsMovingItems(DragDropState state)
        {
            return false;
        }
    }
}
