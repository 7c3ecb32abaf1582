/*
 * Captures the selected markers for the clipboard. Controllers are sorted by their view model's
 * OrderingNumber, and each one writes its current state into a new Marker. The serialized marker
 * list is then stored together with the navigator's template content and printer id.
 */
using System.Collections.Generic;
using System.Linq;

using Norbeza.Infrastructure.Serializers;

using Ralsalor.Core.Controller;
using Ralsalor.Core.Views;

using Ralsalor.Domain.Entities;

using Ralsalor.NavigatorPane.Service;


namespace Ralsalor.NavigatorPane.Factories
{
    public class MarkersClipboardFactory : IMarkersClipboardFactory
    {
        #region Fields

        private readonly ISerializer _serializer;

        #endregion Fields


        public MarkersClipboardFactory(ISerializer serializer)
        {
            _serializer = serializer;
        }


        #region IMarkersClipboardFactory Implementation

        public IMarkersClipboard CreateFor(INavigatorViewModelCore viewModel, IEnumerable<IMarkerController> forClipboard)
        {
            // Sorting first keeps the clipboard's marker list in ordering-number order whatever
            // order the selection came in.
            var markers = forClipboard.OrderBy(e => e.ViewModel.OrderingNumber).Select(e => e.UpdateMarkerToCurrentControllerState(new Marker())).ToList();

            return new MarkersClipboard(
                _serializer.Serialize(markers),
                viewModel.DocumentTemplateContent,
                viewModel.PrinterId);
        }

        #endregion IMarkersClipboardFactory Implementation
    }
}
