using System.Windows;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.Spooling.Models;
using Ralsalor.Printing.Spooling.ViewModels;

namespace Ralsalor.Printing.Spooling.Factories;

/// <summary>
/// Creates the elements placed on a printed page canvas.
/// </summary>
public interface IContentFactory
{
    /// <summary>
    /// A text block sized and placed as the container, scaled to page units.
    /// </summary>
    UIElement CreateTextFor(string content, IContainer container, double scale,
        VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment);

    /// <summary>
    /// The marker's view placed in its grid cell, rotated when rotate is set.
    /// </summary>
    UIElement CreateMarkerFor(IMarkerInGridPreviewViewModel item, Size itemSize,
        IGridDescription gridDescription, double scale,
        bool rotate, IMediaDimension mediaDimension);
}
