using System;
using System.Collections.Generic;

namespace Ralsalor.Common.Models
{
    /// <summary>
    /// For sett contract it is assumed that a grid can consist of rows and columns
    /// which have specific percentages of height and width.
    /// e.g. rows: [100] | columns: [50, 25, 25] 
    /// But in current settings model it is assumed that a grid can be defined by rows and columns equal quantities.
    /// e.g. rows: 2 | columns: 3
    /// So, in order to fully support that model we need to convert a grid based on rows and columns quantities to a format suitable for 
    /// rows and columns arrays mentioned above.
    /// </summary>
    public class SingleSideComponentSettingsGrid : IComponentSettingsGrid
    {
        public int Rows { get; }
        public int Columns { get; }

        public IList<decimal> RowsArray { get; }
        public IList<decimal> ColumnsArray { get; }

        public SingleSideComponentSettingsGrid(int rows, int columns)
        {
            Rows = rows;
            Columns = columns;
            RowsArray = SplitToParts(rows);
            ColumnsArray = SplitToParts(columns);
        }

        /// <summary>
        /// The lists are copied, so later changes to the passed collections do not affect this
        /// grid. Values are not checked to add up to 100.
        /// </summary>
        public SingleSideComponentSettingsGrid(ICollection<decimal> rows, ICollection<decimal> columns)
        {
            Rows = rows.Count;
            Columns = columns.Count;
            RowsArray = new List<decimal>(rows);
            ColumnsArray = new List<decimal>(columns);
        }

        /// <summary>
        /// The last part absorbs the rounding so the parts always add up to exactly 100. For 3
        /// parts this gives 33.3, 33.3, 33.4, and for 7 parts six of 14.3 and a last one of 14.2.
        /// </summary>
        protected static IList<decimal> SplitToParts(int partsNumber)
        {
            var result = new List<decimal>();
            // A partsNumber of 0 makes this division throw, and 1 gives the single part 100.
            var regularItemPercentage = Math.Round(100 / (decimal)partsNumber, 1);
            var lastItemPercentage = 100 - (regularItemPercentage * (partsNumber - 1));
            for (var i = 0; i < partsNumber; i++)
            {
                var itemValue = i == partsNumber - 1 ? lastItemPercentage : regularItemPercentage;
                result.Add(itemValue);
            }
            return result;
        }
    }
}
