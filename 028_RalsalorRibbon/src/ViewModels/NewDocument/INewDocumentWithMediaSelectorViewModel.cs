/*
 * New-document option built around media selection. It has a collection view over media view
 * models and filter lists for devices, families and types. It also has a product code filter
 * string, nullable int ids for each selected filter and the standard products group, the selected
 * media, and a backstage data template. Each nullable id may hold no value.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Ralsalor.Core.Ribbon;

namespace Ralsalor.Ribbon.ViewModels.NewDocument
{
    public interface INewDocumentWithMediaSelectorViewModel : INewDocumentOptionViewModel
    {
        ICollectionView MediaCollection { get; }
        ICollection<IMediaViewModel> AllMediaList { get; }

        ICollection<FilterComboViewModel> Devices { get; }
        ICollection<FilterComboViewModel> MediaFamilies { get; }
        ICollection<FilterComboViewModel> MediaTypes { get; }

        string ProductCodeFilter { get; set; }

        int? SelectedFilterDeviceId { get; set; }
        int? SelectedFilterMediaFamilyId { get; set; }
        int? SelectedFilterMediaTypeId { get; set; }
        int? SelectedStandardProductsGroupId { get; set; }

        IMediaViewModel SelectedMedia { get; set; }

        INewDocumentBackstageDataTemplate DocumentBackstageDataTemplate { get; }
    }
}
