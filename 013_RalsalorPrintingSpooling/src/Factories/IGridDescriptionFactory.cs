using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.Spooling.Models;

namespace Ralsalor.Printing.Spooling.Factories;

/// <summary>
/// Builds the label grid of one kind of sheet media.
/// </summary>
public interface IGridDescriptionFactory
{
    bool IsSupported(IMediaDimension dimension);

    /// <summary>
    /// Call IsSupported first; other media kinds fail the cast.
    /// </summary>
    IGridDescription CreateFor(IMediaDimension mediaDimension);
}
