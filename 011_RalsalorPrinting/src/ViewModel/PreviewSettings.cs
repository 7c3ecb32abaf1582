/*
 * Carries the inputs one preview run needs in a single immutable object: media, a cancellable
 * task, a lock object, a document template and the backstage view model. Both marker counts are
 * copied from the preview navigation when the object is built, so later navigation changes do not
 * reach an existing instance.
 */
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.Services;

namespace Ralsalor.Printing.ViewModel
{
    public class PreviewSettings
    {
        private readonly IMedia _media;
        private readonly CancellableTask _task;
        private readonly object _locker;
        private readonly string _documentTemplate;
        private readonly IPrintRelatedBackstageViewModel _printRelatedBackstageViewModel;
        private readonly int _markersPerPageOnPreview;
        private readonly int _markersPageOnPreview;

        public PreviewSettings(IMedia media, 
            CancellableTask task, 
            object locker,
            string documentTemplate,
            IPrintRelatedBackstageViewModel printRelatedBackstageViewModel)
        {
            _media = media;
            _task = task;
            _locker = locker;
            _documentTemplate = documentTemplate;
            _printRelatedBackstageViewModel = printRelatedBackstageViewModel;
            // These read the navigation values now; a null anywhere in this property chain makes
            // the constructor throw NullReferenceException.
            _markersPerPageOnPreview = printRelatedBackstageViewModel.PrinterBackstageViewModel.PrintPreview.Navigation.MarkersPerPageOnPreview;
            _markersPageOnPreview = printRelatedBackstageViewModel.PrinterBackstageViewModel.PrintPreview.Navigation.MarkersPageOnPreview;

        }

        public IMedia Media => _media;

        public CancellableTask Task => _task;

        public object Locker => _locker;

        public string DocumentTemplate => _documentTemplate;

        public IPrintRelatedBackstageViewModel PrintRelatedBackstageViewModel => _printRelatedBackstageViewModel;

        public int MarkersPerPageOnPreview => _markersPerPageOnPreview;

        public int MarkersPageOnPreview => _markersPageOnPreview;
    }
}
