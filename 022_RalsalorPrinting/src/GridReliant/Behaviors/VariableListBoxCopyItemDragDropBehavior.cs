/*
 * Makes dragging between list boxes copy items instead of moving them. A drop inside the same
 * control runs the base drop, while a drop into another control inserts a copy of each dragged
 * item, made by its Copy method, at the insert index.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Printing.GridReliant.ViewModel;
using Telerik.Windows.DragDrop.Behaviors;

namespace Ralsalor.Printing.GridReliant.Behaviors
{
    public class VariableListBoxCopyItemDragDropBehavior : ListBoxDragDropBehavior
    {
        /// <summary>
        /// Every dragged item must implement IVariableSequencePartViewModel, or Cast throws when
        /// the sequence is enumerated.
        /// </summary>
        protected override IEnumerable<object> CopyDraggedItems(DragDropState state)
        {
            return state.DraggedItems.Cast<IVariableSequencePartViewModel>().Select(e => e.Copy());
        }

        public override void Drop(DragDropState state)
        {
            if (state.IsSameControl)
            {
                base.Drop(state);
                return;
            }

            var insertIndex = state.InsertIndex;
            var draggedItems = CopyDraggedItems(state);
            InsertItems(state.DestinationItemsSource, insertIndex, draggedItems);
        }
    }
}
