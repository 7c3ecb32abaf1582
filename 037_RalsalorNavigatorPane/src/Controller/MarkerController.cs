using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core.Controller;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities;
using Ralsalor.NavigatorPane.Views;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;

namespace Ralsalor.NavigatorPane.Controller
{
    /// <summary>
    /// Ties one marker view model to its view. The view is made when it is first asked for, on the
    /// thread that shows it, so controllers can be built on background threads. The controller
    /// writes the current state of the view model (texts, template, copies) back into markers.
    /// </summary>
    public class MarkerController : IMarkerController
    {
        private readonly ISerializer _serializer;
        private MarkerView _view;
        private bool _disposed;

        public MarkerController(ISerializer serializer)
        {
            _serializer = serializer;
        }

        public IMarkerView View
        {
            get
            {
                if (_view == null && ViewModel != null)
                {
                    _view = new MarkerView(ViewModel);
                    ViewModel.HasAssociatedView = true;
                }

                return _view;
            }
        }

        public IMarkerViewModel ViewModel { get; set; }

        public IMarker CurrentMarker => ViewModel?.Marker;

        /// <summary>
        /// The layout the marker shows now, as template content.
        /// </summary>
        public string CurrentMarkerTemplateContent => _serializer.Serialize(ViewModel.GetComponentsSettings().ToList());

        /// <summary>
        /// A removed marker keeps no focused component, so no editor stays open for it.
        /// </summary>
        public void WasRemoved()
        {
            foreach (var component in ViewModel?.ComponentsViewModel.OfType<IGridComponentViewModel>().Where(e => e.IsFocused).ToList()
                                      ?? new List<IGridComponentViewModel>())
            {
                component.IsFocused = false;
            }
        }

        /// <summary>
        /// Writes the order, copies, length, texts and, for a marker with its own layout, the
        /// template into the given marker and returns it. The texts are keyed by the ids of their
        /// components.
        /// </summary>
        public IMarker UpdateMarkerToCurrentControllerState(IMarker marker)
        {
            marker.OrderingNumber = ViewModel.OrderingNumber;
            marker.NumberOfCopies = ViewModel.NumberOfCopies;
            marker.LengthInMillimeters = ViewModel.Marker?.LengthInMillimeters ?? marker.LengthInMillimeters;
            marker.Data.Clear();
            foreach (var component in ViewModel.ComponentsViewModel.Where(e => e.Model != null && e.Settings is IGridComponentSettings))
            {
                marker.Data.Add(new MarkerData
                {
                    Key = ((IGridComponentSettings)component.Settings).Id,
                    Value = component.Model.JoinedValue,
                    MetaData = _serializer.Serialize(component.Model.Metadata.ToList()),
                    Marker = marker
                });
            }

            marker.MarkerTemplate = ViewModel.CustomTemplate
                ? new MarkerTemplate { Content = CurrentMarkerTemplateContent }
                : null;
            return marker;
        }

        /// <summary>
        /// A new marker shown for the first time starts editing at its first component.
        /// </summary>
        public void NewViewAvailable(int? index)
        {
            if (index != null)
            {
                ViewModel?.StartEdit?.Execute();
            }
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            ViewModel?.Dispose();
            _disposed = true;
        }
    }
}
