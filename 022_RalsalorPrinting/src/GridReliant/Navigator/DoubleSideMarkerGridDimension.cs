/*
 * Adds a back-side layout to a front-side marker grid layout; the constructor hands the front data
 * to the base and stores the back side as given. MinWidth comes from the base class.
 */
namespace Ralsalor.Printing.GridReliant.Navigator
{
    using System.Collections.Generic;

    using Ralsalor.Core.MarkerComponents;

    public class DoubleSideMarkerGridDimension : MarkerGridDimension, IDoubleSideMarkerGridDimension
    {
        public DoubleSideMarkerGridDimension(
            ICellDimension[][] cellsDimension,
            IList<int> columnsDimension,
            IList<int> rowsDimension,
            IMarkerGridDimension backSide,
            decimal minWidth)
            : base(cellsDimension, columnsDimension, rowsDimension, minWidth)
        {
            this.BackSide = backSide;
        }

        /// <summary>
        /// The back side is a full grid layout of its own, with its own cells, columns, rows and
        /// minimum width.
        /// </summary>
        public IMarkerGridDimension BackSide { get; }
    }
}
