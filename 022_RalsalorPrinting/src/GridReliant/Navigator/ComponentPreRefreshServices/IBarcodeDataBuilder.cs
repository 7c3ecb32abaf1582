using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.Printing.GridReliant.Navigator.ComponentPreRefreshServices
{
    /// <summary>
    /// Renders a barcode component's image; tooLong tells that the content did not fit.
    /// </summary>
    public interface IBarcodeDataBuilder
    {
        (bool tooLong, byte[] imageInBytes) BuildFor(IBarcodeImageViewModel barcodeImageViewModel, IBarcodeSettings barcodeSettings, int barcodeWidth, bool invalidSize, string defaultValue);
    }
}
