using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.Spooling.Factories;
using Ralsalor.Printing.Spooling.Models;

namespace Ralsalor.Printing.CardPrinters.Factories
{
    /// <summary>
    /// Builds the marker grid of a PFC card: Rows by Columns markers of the media size, separated
    /// by the spacers and placed at the card margins, with the card's header area.
    /// </summary>
    public class PfcGridDescriptionFactory : IGridDescriptionFactory
    {
        public bool IsSupported(IMediaDimension dimension)
            => dimension is IPfcMediaDimension;

        public IGridDescription CreateFor(IMediaDimension mediaDimension)
        {
            // Throws InvalidCastException for other media, so callers check IsSupported first.
            var pfc = (IPfcMediaDimension)mediaDimension;

            // Spacers are in mm like the Pll ones, so *10 gives 0.1 mm: the horizontal spacer
            // separates columns and the vertical spacer separates rows.
            var columnGap = pfc.HorizontalSpacer * 10;
            var rowGap = pfc.VerticalSpacer * 10;

            return new GridDescription
            {
                Rows = pfc.Rows,
                Columns = pfc.Columns,
                MarkerSize = new System.Windows.Size(pfc.MediaWidth, pfc.MediaHeight),
                MarginSize = new System.Windows.Size(columnGap, rowGap),
                Padding = new Container
                {
                    Left = pfc.CardLeftMargin,
                    Top = pfc.CardTopMargin,
                    Width = ((pfc.MediaWidth + columnGap) * pfc.Columns) - columnGap,
                    Height = ((pfc.MediaHeight + rowGap) * pfc.Rows) - rowGap
                },
                Header = new Container(pfc.HeaderLeftMargin, pfc.HeaderTopMargin, pfc.HeaderWidth, pfc.HeaderHeight)
            };
        }
    }
}
