/*
 * Builds a text description of a media dimension, and IsSupported tells whether it can describe a
 * given dimension.
 */
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Business.Service.MediaDimensionDescription
{
    public interface IMediaDimensionDescriptionBuilder
    {
        bool IsSupported(IMediaDimension dimension);

        string Build(IMediaDimension dimension);
    }
}
