/*
 * Declares a builder that creates a text model from one marker data entity.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Common.Services
{
    public interface ITextModelBuilder
    {
        ITextModel CreateFor(IMarkerData markerData);
    }
}
