using System;
using System.Drawing;
using Norbeza.Infrastructure.Serializers;
using Prism.Ioc;
using Prism.Unity;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;
using Ralsalor.Rendering.Drawing;
using Ralsalor.Rendering.Drawing.Extensions;

namespace Ralsalor.Tests.P024
{
    /// <summary>
    /// The container as GridReliantModule fills it before RegisterRendering: serializer,
    /// rendering-info, font and symbol services and the resolution. The font provider hands out a
    /// system family in place of the packaged symbol font.
    /// </summary>
    internal static class RenderingContainer
    {
        /// <summary>
        /// One shared instance, so the container, the media settings and the tests use the same
        /// resolution.
        /// </summary>
        public static readonly IResolution Resolution = new TestResolution(300, 12);

        public static IContainerExtension Create()
        {
            var container = new UnityContainerExtension();
            container.RegisterSingleton<ISerializationMappings, SerializationMappings>();
            container.RegisterSingleton<ISerializer, Serializer>();
            container.RegisterInstance<IRenderingInfoService>(new TestRenderingInfo());
            container.RegisterInstance<IFontService>(new TestFontService());
            container.RegisterInstance<IRalsalorFontFamilyProvider>(new TestFontFamilyProvider());
            container.RegisterInstance<IDetermineSymbolService>(new TestSymbols());
            container.RegisterInstance(Resolution);
            // The rendering registrations are added last, after every dependency is already
            // registered.
            container.RegisterRendering();
            return container;
        }

        /// <summary>
        /// Pixels drawn dark enough to count as ink.
        /// </summary>
        public static bool IsDark(Color pixel) => pixel.A > 128 && pixel.GetBrightness() < 0.5f;

        private sealed class TestResolution : IResolution
        {
            public TestResolution(decimal dpi, decimal dpm)
            {
                // DotsPerMillimeter is taken as given (12 here), while the factor is derived on
                // its own: 300 / 25.4 ≈ 11.81.
                DotsPerInch = dpi;
                DotsPerMillimeter = dpm;
                MillimetersToDpiFactor = dpi / 25.4m;
            }

            public decimal DotsPerMillimeter { get; }
            public decimal DotsPerInch { get; }
            public decimal MillimetersToDpiFactor { get; }
        }

        private sealed class TestRenderingInfo : IRenderingInfoService
        {
            public bool UseBoundingBox => false;
        }

        private sealed class TestFontService : IFontService
        {
            /// <summary>
            /// Only DejaVu Sans is reported as installed.
            /// </summary>
            public string[] GetFontNames() => new[] { "DejaVu Sans" };
        }

        private sealed class TestFontFamilyProvider : IRalsalorFontFamilyProvider
        {
            /// <summary>
            /// Each read creates a new DejaVu Sans family.
            /// </summary>
            public FontFamily RalsalorSymbolFont => new FontFamily("DejaVu Sans");
        }

        private sealed class TestSymbols : IDetermineSymbolService
        {
            /// <summary>
            /// No character counts as a symbol, so all text is laid out as plain text.
            /// </summary>
            public bool IsSymbol(char character) => false;
        }
    }

    internal sealed class TestMediaSettings : IMediaSettings
    {
        public int Height { get; set; }
        public int MarginLeft { get; set; }
        public int MarginTop { get; set; }
        /// <summary>
        /// Both scales default to 100, and margins default to 0 unless a test sets them.
        /// </summary>
        public decimal ScaleLength { get; set; } = 100;
        public decimal ScaleHeight { get; set; } = 100;
        public bool IsAutoSize { get; set; }
        /// <summary>
        /// Defaults to the shared resolution.
        /// </summary>
        public IResolution Resolution { get; set; } = RenderingContainer.Resolution;
    }
}
