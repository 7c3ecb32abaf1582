using System.Collections.Generic;

namespace Ralsalor.NavigatorPane.Command.Args
{
    /// <summary>
    /// Frame width and column sizes a marker has (or gets) in manual length mode.
    /// </summary>
    public class LengthModeInfo
    {
        public LengthModeInfo(decimal markerWidth, IList<decimal> columnsSizes)
        {
            MarkerWidth = markerWidth;
            ColumnsSizes = columnsSizes;
        }

        public decimal MarkerWidth { get; }

        public IList<decimal> ColumnsSizes { get; }
    }
}
