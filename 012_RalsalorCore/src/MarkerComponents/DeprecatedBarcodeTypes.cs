using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Norbeza.Core.Components.Enums;

namespace Ralsalor.Core.MarkerComponents
{
    /// <summary>
    /// Barcode types in this list are treated as deprecated; Contains is the only query.
    /// </summary>
    public static class DeprecatedBarcodeTypes
    {
        private static readonly IReadOnlyCollection<BarcodeType> BarcodeTypes = new ReadOnlyCollection<BarcodeType>(
            new List<BarcodeType>()
            {
                BarcodeType.DataMatrixModern,
                BarcodeType.TwoDimEAN,
                BarcodeType.TwoDimUPC
            });

        public static bool Contains(BarcodeType codeType)
        {
            return BarcodeTypes.Contains(codeType);
        }
    }
}
