/*
 * Marker preview view model contract that adds a WPF Visibility for double-sided display and a
 * Thickness margin to the multi-marker preview and template-name contracts.
 */
using Ralsalor.Core.Printing;
using Ralsalor.Core.TemplateSelectors;
using Ralsalor.Printing.Models;
using System.Windows;

namespace Ralsalor.Printing.MkSeriesDevices.Model
{
    public interface IMkHorizontalMarkerPreviewViewModel : IMultiMarkerPreviewViewModel, IMarkerPreviewViewModel, IDataTemplateNameProvider
    {
        Visibility DoubleSided { get; }

        Thickness Margin { get; }
    }
}
