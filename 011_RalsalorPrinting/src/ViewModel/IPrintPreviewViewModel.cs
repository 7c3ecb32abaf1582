/*
 * Print preview view model: Initialize supplies the media, document template and backstage, and
 * the preview then exposes marker preview controllers, navigation and zoom, with Update taking a
 * refresh flag and CancelPreview ending the preview.
 */
namespace Ralsalor.Printing.ViewModel
{
    using System.Collections.ObjectModel;
    using Ralsalor.Core.Printing;
    using Ralsalor.Core.TemplateSelectors;
    using Ralsalor.Domain.Entities.AppSettings;

    public interface IPrintPreviewViewModel : IDataTemplateNameProvider
    {
        IPrintRelatedBackstageViewModel Backstage { get; }

        ObservableCollection<IMarkerPreviewViewModel> MarkerControllersPreview { get; }

        int MarkersCount { get; set; }

        IPreviewNavigationViewModel Navigation { get; }

        IPrintPreviewZoomViewModel ZoomViewModel { get; }

        void Update(bool refresh);

        void Initialize(IMedia media, string documentTemplate, IPrintRelatedBackstageViewModel backstage);

        void CancelPreview();
    }
}
