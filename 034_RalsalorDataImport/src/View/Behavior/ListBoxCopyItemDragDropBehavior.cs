/*
 * List box drag-drop behavior that moves items when the drag stays within one control. When the
 * drop lands on another control it inserts copies instead, so the source list keeps its items.
 */
using Ralsalor.DataImport.ViewModels.Steps;
using System.Collections.Generic;
using System.Linq;
using Telerik.Windows.DragDrop.Behaviors;

namespace Ralsalor.DataImport.View.Behavior
{
    public class ListBoxCopyItemDragDropBehavior: ListBoxDragDropBehavior
    {
        protected override IEnumerable<object> CopyDraggedItems(DragDropState state)
        {
            // Each dragged item must be a DataEditorColumnViewModel or Cast throws once
            // enumerated; Select is lazy, so Copy runs only when InsertItems walks the sequence.
            IEnumerable<DataEditorColumnViewModel> copiedItems =
                state.DraggedItems.Cast<DataEditorColumnViewModel>().Select(e => e.Copy());
            return copiedItems;
        }

        public override void Drop(DragDropState state)
        {
            // A drop back onto the same list goes through the base behavior, which handles
            // reordering.
            if (state.IsSameControl)
            {
                base.Drop(state);
            }
            else
            {
                int insertIndex = state.InsertIndex;
                var copiedItems = CopyDraggedItems(state);
                // The InsertItem* methods are defined in the base DragDroptBehavior class.
                InsertItems(state.DestinationItemsSource, insertIndex, copiedItems);
            }
        }
    }
}
