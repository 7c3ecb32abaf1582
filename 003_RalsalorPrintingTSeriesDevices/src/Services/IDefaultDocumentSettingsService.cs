/*
 * Contract that builds an IDocumentSettings instance from a media id alone.
 */
using Ralsalor.Domain.Entities;

namespace Ralsalor.Printing.TSeriesDevices.Services
{
    public interface IDefaultDocumentSettingsService
    {
        IDocumentSettings CreateFor(int mediaId);
    }
}
