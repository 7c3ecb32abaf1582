using Ralsalor.Core.ViewModels;

namespace Ralsalor.Printing.MkSeriesDevices.ViewModel
{
    /// <summary>
    /// Defines properties and methods for functionalities relative to data matrix editor.
    /// </summary>
    public interface IBarcodeDataMatrixEditorViewModel : IBarcodeTypeViewModel
    {
        /// <summary>
        /// Dot size of the data matrix.
        /// </summary>
        int SelectedDotSize { get; set; }
    }
}
