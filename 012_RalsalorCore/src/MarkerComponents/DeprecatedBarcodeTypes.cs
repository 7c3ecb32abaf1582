/*
 * Holds a fixed set of three component barcode types and answers whether a given type belongs to
 * that set.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Norbeza.Core.Components.Enums;
using ComponentBarcodeType = Norbeza.Core.Components.Enums.BarcodeType;

namespace Ralsalor.Core.MarkerComponents
{
    public static class DeprecatedBarcodeTypes
    {
        /// <summary>
        /// The ReadOnlyCollection wrapper keeps the set from being changed after type
        /// initialization. Contains runs a linear search over the three entries.
        /// </summary>
        private static readonly IReadOnlyCollection<ComponentBarcodeType> BarcodeTypes = new ReadOnlyCollection<ComponentBarcodeType>(
            new List<ComponentBarcodeType>()
            {
                ComponentBarcodeType.DataMatrixModern,
                ComponentBarcodeType.TwoDimEAN,
                ComponentBarcodeType.TwoDimUPC
            });

        public static bool Contains(ComponentBarcodeType codeType)
        {
            return BarcodeTypes.Contains(codeType);
        }
    }
}
