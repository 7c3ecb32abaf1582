using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Norbeza.Infrastructure.Serializers;
using Prism.Events;
using Prism.Ioc;
using Prism.Unity;
using Ralsalor.Common.Enums;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Services;
using Ralsalor.Core.DataImport;
using Ralsalor.Core.Services;
using Ralsalor.Printing.GridReliant.DataImport;
using Ralsalor.Printing.GridReliant.DataImport.Validators;
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Rendering.Drawing;
using Ralsalor.Rendering.Drawing.Extensions;
using Ralsalor.Tests.P024;
using Xunit;

namespace Ralsalor.Tests.P022
{
    public class PackagedResourcesTests
    {
        /// <summary>
        /// A hidden key of Properties.Resources comes back as its number: the message of a refused
        /// import count. (The ribbon groups that read the same set hold WPF types and do not load
        /// under Mono.)
        /// </summary>
        [Fact]
        public void RefusedImportCount_GetsItsHiddenMessageAsANumber()
        {
            var settings = Enumerable.Range(0, 10).Select(i => new SettingsContext("0")).ToList();
            var context = new GridReliantSettingsContext(new List<SettingsContext>(), settings, false);

            Assert.Equal(new[] { "13479" }, new MarkerCountSettingsValidator().GetErrors(new List<IDataRow>(), context));
        }

        /// <summary>
        /// A marker's text "A" plus a symbol, as the module's services lay it out and draw it: the
        /// letter in its own installed family, the symbol in the packaged font of the registered
        /// provider, still usable after a collection. (The full TextComponentRenderer chain stops
        /// under Mono at 024 FontMetricsService: libgdiplus 6.1 gives FontFamilyNotFound for
        /// GetEmHeight on any family of a private collection, so no metrics are passed here.)
        /// </summary>
        [Fact]
        public void MarkerText_IsMeasuredAndDrawnWithItsFontAndThePackagedSymbolFont()
        {
            var container = new UnityContainerExtension();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterSingleton<ISerializationMappings, SerializationMappings>();
            container.RegisterSingleton<ISerializer, Serializer>();
            container.RegisterSingleton<IRenderingInfoService, RenderingInfoService>();
            container.Register<IFontService, FontService>();
            container.RegisterSingleton<IRalsalorFontFamilyProvider, RalsalorFontFamilyProvider>();
            container.Register<IDetermineSymbolService, DetermineSymbolService>();
            container.RegisterRendering();
            var style = container.Resolve<IFontStyleFactory>()
                .CreateFor(new TextBoxSettings { FontFamily = "DejaVu Sans", FontSize = 4 }, Core.Models.Resolutions.Instance.Navigator);
            var splitter = container.Resolve<ITextSpliterService>();
            var parts = splitter.SplitToTextParts(splitter.SplitToLines(new TextModel("A\uE000"))[0]);
            var factory = container.Resolve<IGraphicsFactory<Bitmap>>();
            var canvas = factory.CreateCanvas(120, 80, 300);
            using (var graphics = factory.CreateGraphics(canvas))
            {
                var measured = parts.Select(p => container.Resolve<ITextInformationFactory>().CreateFor(graphics, p, style, null, null, false)).ToList();
                GC.Collect();
                GC.WaitForPendingFinalizers();
                measured.ForEach(m => graphics.DrawString(m, new GraphicsRect(10, 10, m.Width, m.Height), false, false));

                Assert.Collection(measured, m => Assert.Equal(TextTypes.Normal, m.Type), m => Assert.Equal(TextTypes.Symbol, m.Type));
                Assert.All(measured, m => Assert.True(m.Width > 0));
                Assert.Equal("RalsalorSymbol", container.Resolve<IRalsalorFontFamilyProvider>().RalsalorSymbolFont.Name);
            }

            Assert.Contains(Enumerable.Range(0, 120), x => Enumerable.Range(0, 80).Any(y => RenderingContainer.IsDark(canvas.GetPixel(x, y))));
        }
    }
}
