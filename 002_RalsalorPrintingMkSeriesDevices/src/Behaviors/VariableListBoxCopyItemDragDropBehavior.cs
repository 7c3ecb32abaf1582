/*
 * Makes a Telerik list box drop copies of dragged variable sequence parts when they come from
 * another control. Drops within the same control are passed to the base behavior unchanged.
 */
#region

using System.Collections.Generic;
using System.Linq;
using Ralsalor.Printing.MkSeriesDevices.ViewModel;
using Telerik.Windows.DragDrop.Behaviors;

#endregion

namespace Ralsalor.Printing.MkSeriesDevices.Behaviors
{
    public class VariableListBoxCopyItemDragDropBehavior : ListBoxDragDropBehavior
    {
        /// <summary>
        /// Each dragged item must be an IVariableSequencePartViewModel, or the cast fails. Its
        /// Copy() result is what gets inserted, not the original.
        /// </summary>
        protected override IEnumerable<object> CopyDraggedItems(DragDropState state)
        {
            return state.DraggedItems.Cast<IVariableSequencePartViewModel>().Select(x => x.Copy());
        }

        public override void Drop(DragDropState state)
        {
            // Copies are inserted only when the drag crosses controls.
            if (state.IsSameControl)
            {
                base.Drop(state);
                return;
            }
            var insertIndex = state.InsertIndex;
            var newItems = CopyDraggedItems(state);
            InsertItems(state.DestinationItemsSource, insertIndex, newItems);
        }
    }
}
