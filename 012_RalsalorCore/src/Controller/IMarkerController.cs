/*
 * Disposable controller tying one marker to its view and a replaceable view model. It exposes the
 * current marker and its template, plus notifications for removal and for a new view.
 */
using System;
using Ralsalor.Core.Views;
using Ralsalor.Core.ViewModels;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Core.Controller
{
    public interface IMarkerController : IDisposable
    {
        IMarkerView View { get; }
        IMarkerViewModel ViewModel { get; set; }
        IMarker CurrentMarker { get; }
        string CurrentMarkerTemplateContent { get; }

        void WasRemoved();
        IMarker UpdateMarkerToCurrentControllerState(IMarker marker);
        void NewViewAvailable(int? index);
    }
}
