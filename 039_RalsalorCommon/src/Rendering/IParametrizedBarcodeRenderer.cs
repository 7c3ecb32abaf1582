/*
 * ZXing renderer that outputs rectangle lists, plus an Initialize step that takes a
 * BarcodeInfoSet.
 */
using Ralsalor.Common.Models;
using System.Collections.Generic;
using ZXing.Rendering;

namespace Ralsalor.Common.Rendering
{
    public interface IParametrizedBarcodeRenderer : IBarcodeRenderer<IList<BarcodeRectangle>>
    {
        void Initialize(BarcodeInfoSet barcodeInfoSet);
    }
}
