using System.Collections.Generic;
using Prism.Events;
using Ralsalor.Business.Command;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Views;
using Ralsalor.NavigatorPane.Service;

namespace Ralsalor.NavigatorPane.Command
{
    /// <summary>
    /// Removal of the markers that were cut to the clipboard; it keeps the clipboard data the cut
    /// wrote, and Undo puts the markers back.
    /// </summary>
    public class CutCommand : RemoveMarkerCommand
    {
        public CutCommand(INavigatorViewModelCore viewModel, IEnumerable<IMarkerController> forCut,
            IEventAggregator eventAggregator, IClipboardData clipboardData, IMarkersClipboard markersClipboard)
            : base(viewModel, forCut, eventAggregator)
        {
            ClipboardData = clipboardData;
            MarkersClipboard = markersClipboard;
        }

        public IClipboardData ClipboardData { get; }

        public IMarkersClipboard MarkersClipboard { get; }
    }
}
