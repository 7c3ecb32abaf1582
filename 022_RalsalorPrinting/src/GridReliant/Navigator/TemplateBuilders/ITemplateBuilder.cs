using Ralsalor.Core.Models;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Printing.GridReliant.Navigator.TemplateBuilders
{
    public interface ITemplateBuilder
    {
        bool IsSupported(IMedia media);
        /// <summary>
        /// The media changers leave autoSizeFont out; it is then off.
        /// </summary>
        string BuildTemplate(IMedia media, int deviceId, LayoutGridModel gridLayout, bool autoSizeFont = false);
    }
}
