/*
 * Builds a grid description from a paper-sheet media dimension: rows by columns of equal markers
 * with no gaps, inside a padding box set by the sheet's margins. IsSupported picks the dimensions
 * this factory handles, and CreateFor lays them out against the fixed SheetHeight.
 */
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.Spooling.Factories;
using Ralsalor.Printing.Spooling.Models;
using System.Windows;

namespace Ralsalor.Printing.LaserPrinters.Factories
{
    public class PaperSheetGridDescriptionFactory : IGridDescriptionFactory
    {
        public int SheetHeight => 2970;

        public bool IsSupported(IMediaDimension dimension)
        {
            return dimension is IPlhMediaDimension || dimension is ISplMediaDimension;
        }

        public IGridDescription CreateFor(IMediaDimension mediaDimension)
        {
            // The cast throws InvalidCastException for a dimension that is not an
            // IPaperSheetMediaDimension.
            var paperSheetDimension = (IPaperSheetMediaDimension)mediaDimension;
            int width, height;
            // Vertical placement swaps the media's width and height, turning each marker cell a
            // quarter turn.
            if (paperSheetDimension.IsVerticalPlacement)
            {
                height = paperSheetDimension.MediaWidth;
                width = paperSheetDimension.MediaHeight;
            }
            else
            {
                height = paperSheetDimension.MediaHeight;
                width = paperSheetDimension.MediaWidth;
            }
            // Half the amount by which the sheet exceeds SheetHeight, truncated; 3070 gives 50,
            // which is subtracted from the top margin, while zero or less leaves it unchanged.
            var topMargin = (paperSheetDimension.SheetHeight - SheetHeight) / 2;

            return new GridDescription
            {
                Rows = paperSheetDimension.Rows,
                Columns = paperSheetDimension.Columns,
                MarkerSize = new Size(width, height),
                MarginSize = new Size(0, 0),
                Padding = new Container
                {
                    Left = paperSheetDimension.SheetLeftMargin,
                    Top = topMargin > 0 ? paperSheetDimension.SheetTopMargin - topMargin : paperSheetDimension.SheetTopMargin,
                    Width = width * paperSheetDimension.Columns,
                    Height = height * paperSheetDimension.Rows
                },
                Header = new Container()
            };
        }
    }
}
