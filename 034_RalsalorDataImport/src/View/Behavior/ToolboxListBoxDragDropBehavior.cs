/*
 * Drag-drop behavior for a toolbox list that acts only as a drag source: items can be dragged out,
 * but nothing can be dropped onto it or reordered within it.
 */
using Telerik.Windows.DragDrop.Behaviors;

namespace Ralsalor.DataImport.View.Behavior
{
    public class ToolboxListBoxDragDropBehavior : ListBoxDragDropBehavior
    {
        public ToolboxListBoxDragDropBehavior()
        {
            AllowReorder = false;
        }

        public override bool CanDrop(DragDropState state)
        {
            return false;
        }

        /// <summary>
        /// Returning false means dragging an item out does not remove it from the toolbox.
        /// </summary>
        protected override bool IsMovingItems(DragDropState state)
        {
            return false;
        }
    }
}
