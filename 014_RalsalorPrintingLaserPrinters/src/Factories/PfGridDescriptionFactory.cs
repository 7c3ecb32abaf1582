/*
 * Builds the grid layout for IPfMediaDimension media, multiplying the detailed width and height by
 * ten to get the marker size used for each cell and for the padding box. The header is an empty
 * container. CreateFor casts directly, so it must only receive dimensions that passed IsSupported.
 */
using System.Windows;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.Spooling.Factories;
using Ralsalor.Printing.Spooling.Models;
using Container = Ralsalor.Printing.Spooling.Models.Container;

namespace Ralsalor.Printing.LaserPrinters.Factories
{
    /// <summary>
    /// Represents factory for creating grid description for mediadimension type of user.
    /// </summary>
    public class PfGridDescriptionFactory : IGridDescriptionFactory
    {
        /// <summary>
        /// <see cref="IGridDescriptionFactory.IsSupported(IMediaDimension)"/>
        /// </summary>
        public bool IsSupported(IMediaDimension dimension)
        {
            return dimension is IPfMediaDimension;
        }

        /// <summary>
        /// <see cref="IGridDescriptionFactory.CreateFor(IMediaDimension)"/>
        /// </summary>
        public IGridDescription CreateFor(IMediaDimension mediaDimension)
        {
            var pf = (IPfMediaDimension)mediaDimension;

            // The sheet margins are subtracted from the full grid span, so the padding box ends at
            // the grid's far edge; e.g. DetailedWidth 50, 4 columns and a left margin of 30 give
            // markers 500 wide and a padding width of 2000 - 30 = 1970.
            return new GridDescription()
            {
                Rows = pf.Rows,
                Columns = pf.Columns,
                MarkerSize = new Size(pf.DetailedWidth * 10, pf.DetailedHeight * 10),
                MarginSize = new Size(0, 0),
                Padding = new Container()
                {
                    Left = pf.SheetLeftMargin,
                    Top = pf.SheetTopMargin,
                    Width = (pf.DetailedWidth * 10 * pf.Columns) - pf.SheetLeftMargin,
                    Height = (pf.DetailedHeight * 10 * pf.Rows) - pf.SheetTopMargin
                },
                Header = new Container(),
            };
        }
    }
}
