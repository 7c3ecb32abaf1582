/*
 * Keeps the paging state of a marker preview: the current zero-based page, a page size of 500
 * markers by default, the total count, and the one-based range of markers the page shows. Update
 * stores a new count, can go back to page 0 and recomputes the shown range. The four page commands
 * enable themselves from PageCount. ShowPage changes only the page index and calls the
 * constructor's callback with false. It does not compute the shown range itself, so that range
 * follows once Update is called for the new page.
 */
using System;
using System.Windows;
using Prism.Commands;
using Prism.Mvvm;

namespace Ralsalor.Printing.ViewModel
{
    /// <summary>
    /// Paging through a preview: each page change asks the preview to show the new page without
    /// recounting its markers.
    /// </summary>
    public class PreviewNavigationViewModel : BindableBase, IPreviewNavigationViewModel
    {
        /// <summary>
        /// Callback run after every page change with false; it may be null, and then nothing
        /// follows the page change.
        /// </summary>
        private readonly Action<bool> _update;
        private readonly DelegateCommand _showFirstPagePreview;
        private readonly DelegateCommand _showLastPagePreview;
        private readonly DelegateCommand _showPrevPagePreview;
        private readonly DelegateCommand _showNextPagePreview;
        private int _firstMarkerOnPreview;
        private int _lastMarkerOnPreview;
        /// <summary>
        /// Page size; with 0 or less, PageCount gives 0 pages.
        /// </summary>
        private int _markersPerPageOnPreview = 500;
        /// <summary>
        /// Zero-based page index; Update with refreshPreview sets it back to 0.
        /// </summary>
        private int _markersPageOnPreview;
        private int _markersCount;
        private Visibility _showPreviewNavigation = Visibility.Collapsed;

        public PreviewNavigationViewModel(Action<bool> update)
        {
            _update = update;
            // First and previous need a page before the current one. With 1200 markers, page 0
            // disables both.
            _showFirstPagePreview = new DelegateCommand(() => ShowPage(0), () => MarkersPageOnPreview > 0);
            _showPrevPagePreview = new DelegateCommand(() => ShowPage(MarkersPageOnPreview - 1), () => MarkersPageOnPreview > 0);
            // Next and last need a later page: with 3 pages they are enabled only on pages 0 and
            // 1.
            _showNextPagePreview = new DelegateCommand(() => ShowPage(MarkersPageOnPreview + 1), () => MarkersPageOnPreview < PageCount - 1);
            _showLastPagePreview = new DelegateCommand(() => ShowPage(PageCount - 1), () => MarkersPageOnPreview < PageCount - 1);
        }

        public string DataTemplateName => "PreviewNavigationTemplate";

        public DelegateCommand ShowFirstPagePreview => _showFirstPagePreview;

        public DelegateCommand ShowLastPagePreview => _showLastPagePreview;

        public DelegateCommand ShowPrevPagePreview => _showPrevPagePreview;

        public DelegateCommand ShowNextPagePreview => _showNextPagePreview;

        public int FirstMarkerOnPreview
        {
            get { return _firstMarkerOnPreview; }
            set { SetProperty(ref _firstMarkerOnPreview, value); }
        }

        public int LastMarkerOnPreview
        {
            get { return _lastMarkerOnPreview; }
            set { SetProperty(ref _lastMarkerOnPreview, value); }
        }

        public int MarkersPerPageOnPreview
        {
            get { return _markersPerPageOnPreview; }
            set { SetProperty(ref _markersPerPageOnPreview, value); }
        }

        public int MarkersPageOnPreview
        {
            get { return _markersPageOnPreview; }
            set { SetProperty(ref _markersPageOnPreview, value); }
        }

        public int MarkersCount
        {
            get { return _markersCount; }
            set { SetProperty(ref _markersCount, value); }
        }

        public Visibility ShowPreviewNavigation
        {
            get { return _showPreviewNavigation; }
            set { SetProperty(ref _showPreviewNavigation, value); }
        }

        /// <summary>
        /// Rounds up: 1200 markers at 500 per page give 3 pages, no markers give none.
        /// </summary>
        private int PageCount => MarkersPerPageOnPreview <= 0 ? 0 : (int)Math.Ceiling(MarkersCount / (double)MarkersPerPageOnPreview);

        /// <summary>
        /// A new count (refreshPreview) starts again on the first page. The first and last markers
        /// shown are one-based and inclusive: page 1 at 500 per page shows 501 to 1000, capped at
        /// the count.
        /// </summary>
        public void Update(int markersCount, bool refreshPreview, bool refreshCommands)
        {
            MarkersCount = markersCount;

            if (refreshPreview)
            {
                // The navigation shows only when the markers fill more than one page; exactly 500
                // at 500 per page stays collapsed.
                ShowPreviewNavigation = MarkersCount > MarkersPerPageOnPreview ? Visibility.Visible : Visibility.Collapsed;
                MarkersPageOnPreview = 0;
            }

            FirstMarkerOnPreview = MarkersPageOnPreview * MarkersPerPageOnPreview + 1;
            // On the last page of 1200 markers (page 2) this gives min(1200, 1500) = 1200, while
            // the first marker is 1001.
            LastMarkerOnPreview = Math.Min(MarkersCount, (MarkersPageOnPreview + 1) * MarkersPerPageOnPreview);

            // The commands are re-queried only when asked; ShowPage re-queries them itself.
            if (refreshCommands)
            {
                RaiseCommandsCanExecuteChanged();
            }
        }

        private void ShowPage(int page)
        {
            // PageCount is not checked here; the commands' CanExecute keeps the page in range.
            MarkersPageOnPreview = page;
            RaiseCommandsCanExecuteChanged();
            _update?.Invoke(false);
        }

        private void RaiseCommandsCanExecuteChanged()
        {
            _showFirstPagePreview.RaiseCanExecuteChanged();
            _showPrevPagePreview.RaiseCanExecuteChanged();
            _showNextPagePreview.RaiseCanExecuteChanged();
            _showLastPagePreview.RaiseCanExecuteChanged();
        }
    }
}
