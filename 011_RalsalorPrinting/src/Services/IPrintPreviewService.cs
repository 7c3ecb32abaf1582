using System;
using System.Collections.Generic;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Printing.Models;
using Ralsalor.Printing.ViewModel;

namespace Ralsalor.Printing.Services
{
    /// <summary>
    /// Builds the parts shared by the print previews of all devices.
    /// </summary>
    public interface IPrintPreviewService
    {
        /// <summary>
        /// The zoom of the registered zoom view models that supports the printout type.
        /// </summary>
        IPrintPreviewZoomViewModel CreateZoomViewModel(PrintoutTypes printoutType);

        /// <summary>
        /// Page navigation that calls update with false whenever the page changes.
        /// </summary>
        IPreviewNavigationViewModel CreateNavigation(Action<bool> update);

        /// <summary>
        /// Previews of the markers on the current preview page; stops early and returns what it
        /// has when the settings' task is cancelled.
        /// </summary>
        IList<IMarkerPreviewViewModel> CreateMarkersControllersPreview(IEnumerable<IMarker> markers, PreviewSettings settings);
    }
}
