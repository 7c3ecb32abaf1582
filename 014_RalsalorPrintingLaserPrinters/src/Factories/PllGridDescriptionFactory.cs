/*
 * Turns a PLL media dimension into a grid description for the spooler by scaling marker and spacer
 * sizes by ten and totalling the occupied area; callers check IsSupported before calling
 * CreateFor.
 */
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.Spooling.Factories;
using Ralsalor.Printing.Spooling.Models;

namespace Ralsalor.Printing.LaserPrinters.Factories
{
    public class PllGridDescriptionFactory : IGridDescriptionFactory
    {
        public bool IsSupported(IMediaDimension dimension)
            => dimension is IPllMediaDimension;

        public IGridDescription CreateFor(IMediaDimension mediaDimension)
        {
            // The cast throws for any dimension that is not IPllMediaDimension, so IsSupported
            // must accept it first.
            var pllMedia = (IPllMediaDimension) mediaDimension;
            double width, height, columnMargin, rowMargin;

            // Vertical placement swaps the axes: the laminated height becomes the marker width.
            if (pllMedia.IsVerticalPlacement)
            {
                var markerWid = pllMedia.DetailedHeightWithLaminate * 10;
                var markerH = pllMedia.DetailedWidth * 10;
                height = markerH;
                width = markerWid;
            }
            else
            {
                var markerW = pllMedia.DetailedWidth * 10;
                var markerHei = pllMedia.DetailedHeightWithLaminate * 10;
                height = markerHei;
                width = markerW;
            }

            // The vertical spacer feeds columnMargin, the vertical gap used in the height total,
            // and the horizontal spacer feeds rowMargin, the horizontal gap.
            var colMargin = pllMedia.VerticalSpacer * 10;
            var rowMar = pllMedia.HorizontalSpacer * 10;
            columnMargin = colMargin;
            rowMargin = rowMar;

            // Padding spans every marker plus the gaps between them only, e.g. width 50, rowMargin
            // 5, 3 columns gives (55*3)-5 = 160; the sheet margins stay unscaled.
            return new GridDescription
            {
                Rows = pllMedia.Rows,
                Columns = pllMedia.Columns,
                MarkerSize = new System.Windows.Size(width, height),
                MarginSize = new System.Windows.Size(rowMargin, columnMargin),
                Padding = new Container
                {
                    Left = pllMedia.SheetLeftMargin,
                    Top = pllMedia.SheetTopMargin,
                    Width = ((width + rowMargin) * pllMedia.Columns) - rowMargin,
                    Height = ((height + columnMargin) * pllMedia.Rows) - columnMargin
                },
                Header = new Container()
            };
        }
    }
}
