/*
 * Rotates a frame's settings a quarter turn. It swaps the row and column definitions and the left
 * and top margins, then syncs the row and column counts with the new lists.
 */
using System.Linq;

using Norbeza.Core.Components.Models.Ralsalor.Abstract;


namespace Ralsalor.NavigatorPane.Service.Revolvers
{
    public class FrameComponentRevolver : IComponentRevolver
    {
        #region IComponentRevolver Implementation

        public bool IsSupported(IComponentSettings componentSettings)
        {
            return componentSettings is IFrameSettings;
        }

        public void Revolve(IComponentSettings componentSettings, int angle, int rowsCount, int columnsCount)
        {
            var frame = (IFrameSettings)componentSettings;

            var left = frame.MarginLeftInMm;
            var top = frame.MarginTopInMm;
            // Copies are taken before the Clear calls below. Without them, the lists being read
            // back would already be empty.
            var columns = frame.Columns.ToList();
            var rows = frame.Rows.ToList();
            
            frame.Columns.Clear();
            frame.Rows.Clear();

            rows.ForEach(e => frame.Columns.Add(e));
            columns.ForEach(e => frame.Rows.Add(e));

            // The count fields must match the swapped lists, or they would keep the pre-rotation
            // numbers.
            frame.ColumnsNumber = frame.Columns.Count;
            frame.RowsNumber = frame.Rows.Count;

            // The left margin takes the old top value and the top margin takes the old left value.
            frame.MarginLeftInMm = top;
            frame.MarginTopInMm = left;
        }

        #endregion  IComponentRevolver Implementation
    }
}
