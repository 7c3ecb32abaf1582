/*
 * Builds the grid layout for IAcmMediaDimension media. IsSupported picks this factory by type.
 * CreateFor copies the rows, columns and header box from the dimension and uses the media size as
 * the marker size. It places the padding box at the sheet margins, sized to hold every cell
 * exactly.
 */
using System.Windows;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.Spooling.Factories;
using Ralsalor.Printing.Spooling.Models;
using Container = Ralsalor.Printing.Spooling.Models.Container;

namespace Ralsalor.Printing.LaserPrinters.Factories
{
    /// <inheritdoc />
    /// <summary>
    /// Represents factory for creating grid description for mediadimension type of acm.
    /// </summary>
    public class AcmGridDescriptionFactory : IGridDescriptionFactory
    {
        /// <inheritdoc />
        public bool IsSupported(IMediaDimension dimension)
        {
            return dimension is IAcmMediaDimension;
        }

        /// <inheritdoc />
        public IGridDescription CreateFor(IMediaDimension mediaDimension)
        {
            // The cast throws for any other dimension type, so callers must check IsSupported
            // first.
            var acm = (IAcmMediaDimension)mediaDimension;

            // With MarginSize at zero, cells touch, so the padding size is the cell size times the
            // count; e.g. 3 columns 500 wide give a padding width of 1500.
            return new GridDescription()
            {
                Rows = acm.Rows,
                Columns = acm.Columns,
                MarkerSize = new System.Windows.Size(acm.MediaWidth, acm.MediaHeight),
                MarginSize = new System.Windows.Size(0, 0),
                Header = new Container()
                {
                    Left = acm.HeaderLeftMargin,
                    Top = acm.HeaderTopMargin,
                    Width = acm.HeaderWidth,
                    Height = acm.HeaderHeight
                },
                Padding = new Container()
                {
                    Left = acm.SheetLeftMargin,
                    Top = acm.SheetTopMargin,
                    Width = acm.MediaWidth * acm.Columns,
                    Height = acm.MediaHeight * acm.Rows
                },
            };
        }
    }
}
