/*
 * Paging state for the print preview: first, last, previous and next page commands, the visible
 * marker range and page, the marker count and navigation visibility.
 */
namespace Ralsalor.Printing.ViewModel
{
    using System.Windows;
    using Ralsalor.Core.TemplateSelectors;
    using Prism.Commands;

    public interface IPreviewNavigationViewModel : IDataTemplateNameProvider
    {
        DelegateCommand ShowFirstPagePreview { get; }

        DelegateCommand ShowLastPagePreview { get; }

        DelegateCommand ShowPrevPagePreview { get; }

        DelegateCommand ShowNextPagePreview { get; }

        int FirstMarkerOnPreview { get; set; }

        int LastMarkerOnPreview { get; set; }

        int MarkersPerPageOnPreview { get; set; }

        int MarkersPageOnPreview { get; set; }

        int MarkersCount { get; set; }

        Visibility ShowPreviewNavigation { get; set; }

        /// <summary>
        /// Takes the new marker count and flags that choose whether to refresh the preview and the
        /// commands.
        /// </summary>
        void Update(int markersCount, bool refreshPreview, bool refreshCommands);
    }
}
