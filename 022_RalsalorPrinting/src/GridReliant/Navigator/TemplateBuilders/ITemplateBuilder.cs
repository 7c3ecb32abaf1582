using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Printing.MkSeriesDevices.Navigator.TemplateBuilders
{
    public interface ITemplateBuilder
    {
        bool IsSupported(IMedia media);
        string BuildTemplate(int rows, int cols, int backRows, int backColumns, IMedia media, int deviceId, bool doubleSide);
    }
}
