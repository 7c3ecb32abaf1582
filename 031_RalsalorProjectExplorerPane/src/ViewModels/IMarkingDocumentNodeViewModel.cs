/*
 * Declares the view-model contract for a marking-document tree node: read-only media and
 * modification details, an editable name, log and marker and issue counts, and a command to open a
 * catalog card.
 */
using Prism.Commands;
using Ralsalor.Business.ViewModel;
using Ralsalor.Core.Events;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using System;

namespace Ralsalor.ProjectExplorerPane.ViewModels
{
    public interface IMarkingDocumentNodeViewModel : ITreeNode
    {
        DelegateCommand OpenCatalogCardCommand { get; }

        IMedia Media { get; }

        IMarkingDocument Document { get; }

        IMediaColor MediaColor { get; }

        String MediaTypeCode { get; }

        String MediaColorCode { get; }

        String MediaFamilyName { get; }

        String MediaDimensions { get;}

        String MediaCode { get; }

        DateTime? LastModificationDate { get; }

        String LastModificationUser { get; }

        String LastModificationMachineName { get; }

        IMarkingDocumentLog LastLog { get; set; }

        String Name { get; set; }

        /// <summary>
        /// Nullable, so an unknown marker count is distinct from zero.
        /// </summary>
        int? MarkersCount { get; set; }

        int BrokenMarkers { get; set; }

        int ErrorsCount{ get; set; }

        int WarningCount { get; set; }

        /// <summary>
        /// Takes a validation report; the interface does not say how it affects the count
        /// properties.
        /// </summary>
        void SetValidationReport(IValidationReport validationReport);

        void SetLastSavedMarkersQty();
    }
}
