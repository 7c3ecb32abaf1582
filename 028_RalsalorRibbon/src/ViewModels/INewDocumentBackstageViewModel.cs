/*
 * Declares what a new-document backstage view model exposes: a media view with its full list,
 * lists for device, media family and media type filters, their nullable selected ids, a product
 * code filter, the selected media, a document name and a command that creates the document.
 */
using Prism.Commands;
using Ralsalor.Core.Ribbon;
using Ralsalor.Core.ViewModels;
using System.Collections.Generic;
using System.ComponentModel;

namespace Ralsalor.Ribbon.ViewModels
{
    public interface INewDocumentBackstageViewModel : IRibbonBackstageItemViewModel
    {
        /// <summary>
        /// Typed as an ICollectionView, so a bound view can sort, filter or group the media it
        /// wraps.
        /// </summary>
        ICollectionView MediaCollection { get; }
        ICollection<MediaViewModel> AllMediaList { get; }

        ICollection<FilterComboViewModel> Devices { get; }

        ICollection<FilterComboViewModel> MediaFamilies { get; }

        ICollection<FilterComboViewModel> MediaTypes { get; }

        string ProductCodeFilter { get; set; }

        int? SelectedFilterDeviceId { get; set; }

        int? SelectedFilterMediaFamilyId { get; set; }

        int? SelectedFilterMediaTypeId { get; set; }

        int? SelectedStandardProductsGroupId { get; set; }

        string DocumentName { get; set; }

        IMediaViewModel SelectedMedia { get; set; }

        void SetDefaultMarkerSetName();

        DelegateCommand CreateNewDocumentCommand { get; }

        INewDocumentBackstageDataTemplate DocumentBackstageDataTemplate { get; }
    }
}
