/*
 * Shared base for Epson rendering contexts, whose one protected method fills a container with the
 * serialization, font, resolution, symbol and rendering registrations these contexts need. Derived
 * classes call it with their own registry. Nearly every entry is a singleton, so each resolve
 * within that container returns one shared object.
 */
using Prism.Ioc;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;
using Ralsalor.Core;
using Ralsalor.Core.Models;
using Ralsalor.Core.Services;
using Ralsalor.Printing.EpsonDevices.Services;
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Rendering.Drawing;
using Ralsalor.Rendering.PdfSharpCore.Abstract;
using Ralsalor.Rendering.PdfSharpCore.Extensions;
using Ralsalor.Common.Rendering;
using Norbeza.Infrastructure.Serializers;
using IFontService = Ralsalor.Common.Services.IFontService;
using IFontMetricsService = Ralsalor.Common.Services.IFontMetricsService;
using FontService = Ralsalor.Printing.GridReliant.Services.FontService;

namespace Ralsalor.Printing.EpsonDevices
{
    public abstract class EpsonRenderingContextBase
    {
        protected void RegisterDependencies(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<ISerializationMappings, SerializationMappings>();
            containerRegistry.RegisterSingleton<ISerializer, Serializer>();
            // Two interfaces share the name IRalsalorFontFamilyProvider, one for PdfSharpCore and
            // one for Drawing, so both are written with their namespaces and each gets its own
            // implementation.
            containerRegistry.RegisterSingleton<Rendering.PdfSharpCore.Abstract.IRalsalorFontFamilyProvider, Services.RalsalorFontFamilyProvider>();
            containerRegistry.RegisterSingleton<Rendering.Drawing.IRalsalorFontFamilyProvider, Printing.GridReliant.Services.RalsalorFontFamilyProvider>();
            containerRegistry.RegisterSingleton<ITextGraphicsWrapper, TextGraphicsWrapperDrawing>();
            containerRegistry.RegisterSingleton<IFontService, FontService>();
            // Registers one fixed object, the Navigator resolution from Resolutions.Instance, so
            // every IResolution consumer receives that same value.
            containerRegistry.RegisterInstance<IResolution>(Resolutions.Instance.Navigator);
            containerRegistry.RegisterSingleton<IDetermineSymbolService, DetermineSymbolService>();
            containerRegistry.RegisterRendering();
            containerRegistry.RegisterSingleton<IFontMetricsService, FontMetricsService>();
            containerRegistry.RegisterSingleton<IImageComponentPositionCalculator, ImageComponentPositionCalculator>();
        }
    }
}
