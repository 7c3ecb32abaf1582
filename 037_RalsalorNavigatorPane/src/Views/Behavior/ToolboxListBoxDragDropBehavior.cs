/*
 * Provides a Telerik list box drag-and-drop behavior that lets items be dragged out but never
 * dropped into or reordered within the list. An attached boolean property feeds an instance flag
 * that gates whether a drag may start.
 */
using System.Windows;
using Telerik.Windows.DragDrop.Behaviors;
namespace Ralsalor.NavigatorPane.Views.Behavior
{
    public class ToolboxListBoxDragDropBehavior : ListBoxDragDropBehavior
    {
        public static void SetCanDrag(DependencyObject element, bool value)
        {
            element.SetValue(CanDragProperty, value);
        }

        public static bool GetCanDrag(DependencyObject element)
        {
            return (bool)element.GetValue(CanDragProperty);
        }

        public static readonly DependencyProperty CanDragProperty = DependencyProperty.RegisterAttached(dw.blb(22484), typeof(bool), typeof(ToolboxListBoxDragDropBehavior), new UIPropertyMetadata(false, OnCanDragPropertyChanged));

        private bool canDrag;

        public bool CanDrag { get { return canDrag; } set { canDrag = value; } }

        private static void OnCanDragPropertyChanged(DependencyObject e, DependencyPropertyChangedEventArgs args)
        {
            var canReorder = args.NewValue is bool && (bool)args.NewValue;

            // The attached value only reaches CanDrag when the element it is set on is itself this
            // behavior; on any other element it is stored but has no effect here.
            var behavior = e as ToolboxListBoxDragDropBehavior;
            if (behavior != null)
            {
                behavior.CanDrag = canReorder;
            }
        }

        public override bool CanStartDrag(DragDropState state)
        {
            // A drag starts only if CanDrag is true and the base behavior also allows it.
            return CanDrag && base.CanStartDrag(state);
        }

        public ToolboxListBoxDragDropBehavior()
        {
            this.AllowReorder = false;
        }

        public override bool CanDrop(DragDropState state)
        {
            return false;
        }

        protected override bool IsMovingItems(DragDropState state)
        {
            // Returning false means the base behavior never treats a drag as a move.
            return false;
        }
    }
}
