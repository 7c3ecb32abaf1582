/*
 * Builds cell content for barcode types in the deprecated list by instantiating a Telerik barcode
 * control from an application-level DataTemplate, then copying checksum, text, size and
 * orientation from the settings onto it. GenerateContent casts without checking, so it relies on
 * IsSupported having returned true.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Telerik.Windows.Controls.Barcode;
using IBarcodeSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IBarcodeSettings;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;
using IBarcode1DSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IBarcode1DSettings;

namespace Ralsalor.Printing.GridReliant.Services.CellContentGenerators
{
    public class BarcodeCellContentGenerator : ICellContentGenerator
    {
        public bool IsSupported(IGridComponentSettings settings)
        {
            // Matches only barcode settings whose CodeType is in DeprecatedBarcodeTypes; other
            // barcode types are rejected here.
            return settings is IBarcodeSettings barcodeSettings && DeprecatedBarcodeTypes.Contains(barcodeSettings.CodeType);
        }

        public FrameworkElement GenerateContent(IGridComponentSettings settings)
        {
            return GetBarcode((IBarcodeSettings)settings);
        }

        private static Control GetBarcode(IBarcodeSettings settings)
        {
            var barcodeSettings1D = settings as IBarcode1DSettings;
            // Only 1D settings are handled; any other barcode settings give null content.
            if (barcodeSettings1D == null) return null;

            // The resource key is the enum name, so each supported code type needs a DataTemplate
            // registered under exactly that name. A missing resource, no running Application, or
            // content that is not a BarcodeBase all give null.
            var dataTemplate = Application.Current?.TryFindResource(settings.CodeType.ToString()) as DataTemplate;
            var resultContent = dataTemplate?.LoadContent() as Control;
            var barcodeViewModel = resultContent as BarcodeBase;
            if (barcodeViewModel == null) return null;
            barcodeViewModel.ShowChecksum = barcodeSettings1D.ShowChecksum;
            barcodeViewModel.ShowText = barcodeSettings1D.ShowText;
            barcodeViewModel.Width = settings.BarcodeWidth;
            barcodeViewModel.Height = settings.BarcodeHeight;
            barcodeViewModel.RenderTransformOrigin = new Point(0.5,0.5);
            // Rotation uses LayoutTransform so the cell's layout accounts for the rotated bounds.
            barcodeViewModel.LayoutTransform = new RotateTransform(OrientationHelper.OrientationToRotateAngle(barcodeSettings1D.Orientation));
            return barcodeViewModel;
        }
    }
}
