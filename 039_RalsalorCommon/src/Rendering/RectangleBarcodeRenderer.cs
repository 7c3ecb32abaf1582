/*
 * Turns a ZXing bit matrix into a list of rectangles, one per horizontal run of set modules. The
 * first interchanger that supports the format then repositions, optionally inverts, and
 * standardizes them. Layout values come from a BarcodeInfoSet stored by Initialize, so Initialize
 * must run before Render, and each Render uses the most recent set. Linear formats are read from
 * their first row only and get rectangles as tall as the matrix; other formats yield
 * one-module-high runs for every row.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Common.Models;
using ZXing;
using ZXing.Common;
using ZXing.Rendering;

namespace Ralsalor.Common.Rendering
{
    public class RectangleBarcodeRenderer : IParametrizedBarcodeRenderer, IBarcodeRenderer<IList<BarcodeRectangle>>
    {
        /// <summary>
        /// Formats treated as one-dimensional; HasFlag on this mask decides whether only the first
        /// matrix row is scanned.
        /// </summary>
        private const BarcodeFormat LinearBarcodes = BarcodeFormat.CODABAR |
                                                     BarcodeFormat.CODE_39 |
                                                     BarcodeFormat.CODE_93 |
                                                     BarcodeFormat.CODE_128 |
                                                     BarcodeFormat.EAN_8 |
                                                     BarcodeFormat.EAN_13 |
                                                     BarcodeFormat.ITF |
                                                     BarcodeFormat.RSS_14 |
                                                     BarcodeFormat.RSS_EXPANDED |
                                                     BarcodeFormat.UPC_A |
                                                     BarcodeFormat.UPC_E |
                                                     BarcodeFormat.MSI;
        private readonly IEnumerable<IBarcodeInterchanger> _barcodeInterchangers;
        private BarcodeInfoSet _barcodeInfoSet;

        public RectangleBarcodeRenderer(IEnumerable<IBarcodeInterchanger> barcodeInterchangers)
        {
            _barcodeInterchangers = barcodeInterchangers;
        }

        public IList<BarcodeRectangle> Render(BitMatrix matrix, BarcodeFormat format, string content)
        {
            return Render(matrix, format, content, null);
        }

        public IList<BarcodeRectangle> Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
        {
            var barcodeList = GetBarcodeRectangles(matrix, format);

            // First throws InvalidOperationException when no interchanger supports the format;
            // when several do, the earliest in the injected sequence is used.
            var barcodeInterchanger = _barcodeInterchangers.First(a => a.IsSupported(format));
            barcodeInterchanger.Reposition(barcodeList, _barcodeInfoSet.RequestedWidth, _barcodeInfoSet.RequestedHeight);

            if (!_barcodeInfoSet.InvertColors) 
            {
                barcodeInterchanger.Standardize(barcodeList, false, _barcodeInfoSet.ModuleSize, _barcodeInfoSet.TextHeight, _barcodeInfoSet.RequestedWidth);
                return barcodeList;
            }
            
            // With InvertColors set, the interchanger builds a separate list from the runs and the
            // requested size, and that list, not the original one, is standardized and returned.
            var invertedList = barcodeInterchanger.Invert(
                barcodeList,
                _barcodeInfoSet.RequestedWidth,
                _barcodeInfoSet.RequestedHeight);

            barcodeInterchanger.Standardize(invertedList, true, _barcodeInfoSet.ModuleSize, _barcodeInfoSet.TextHeight, _barcodeInfoSet.RequestedWidth);

            return invertedList;
        }

        public void Initialize(BarcodeInfoSet barcodeInfoSet)
        {
            _barcodeInfoSet = barcodeInfoSet;
        }

        /// <summary>
        /// For a row reading 0110111, x=1 starts a rectangle of width 1 and x=2 widens it to 2; x=3
        /// ends the run. x=4 starts a second rectangle that x=5 and x=6 widen to 3, giving two
        /// rectangles at x=1 and x=4.
        /// </summary>
        private static IList<BarcodeRectangle> GetBarcodeRectangles(BitMatrix matrix, BarcodeFormat format)
        {
            BarcodeRectangle currentRectangle = null;

            var isLinearBarcode = LinearBarcodes.HasFlag(format);
            var barcodeList = new List<BarcodeRectangle>();


            var heightMax = isLinearBarcode ? 1 : matrix.Height;
            var verticalRectangleSize = isLinearBarcode ? matrix.Height : 1;

            for (var y = 0; y < heightMax; y++)
            {
                // Reset for each row so a run never continues across a row boundary.
                var expandable = false;
                for (var x = 0; x < matrix.Width; x++)
                {
                    if (expandable && matrix[x, y])
                    {
                        currentRectangle.ExpandHorizontallyByOne();
                        continue;
                    }

                    if (matrix[x, y])
                    {
                        expandable = true;
                        currentRectangle = new BarcodeRectangle(x, y, 1, verticalRectangleSize);
                        barcodeList.Add(currentRectangle);
                        continue;
                    }

                    expandable = false;
                }
            }

            return barcodeList;
        }
    }
}
