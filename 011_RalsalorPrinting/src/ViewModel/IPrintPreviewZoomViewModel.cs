namespace Ralsalor.Printing.ViewModel
{
    using System.Windows;
    using Ralsalor.Core.TemplateSelectors;
    using Ralsalor.Domain.Entities.AppSettings;
    using Ralsalor.Printing.Models;

    /// <summary>
    /// Zoom of a print preview page; each implementation serves one printout type.
    /// </summary>
    public interface IPrintPreviewZoomViewModel : IDataTemplateNameProvider
    {
        bool IsSupported(PrintoutTypes printSize);

        /// <summary>
        /// Takes the page size from the media.
        /// </summary>
        void Initialize(IMediaDimension mediaDimension);

        /// <summary>
        /// Fits the page into the loaded preview container.
        /// </summary>
        void OnLoaded(object sender, RoutedEventArgs e);
    }
}
