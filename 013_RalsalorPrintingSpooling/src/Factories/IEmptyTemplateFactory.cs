/*
 * Contract for turning an existing marker template into a single-cell empty template.
 */
using Ralsalor.Domain.Entities;

namespace Ralsalor.Printing.Spooling.Factories
{
    public interface IEmptyTemplateFactory
    {
        IMarkerTemplate CreateEmptyTemplate(IMarkerTemplate markerTemplate);
    }
}
