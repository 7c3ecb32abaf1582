/*
 * Registers every rendering service for the drawing back end in a Prism container, in one
 * extension method that callers chain onto their own registration code. The method first checks
 * that a serializer and a rendering-info service are already registered, and throws before adding
 * anything if either is missing. Component renderers, barcode writers and the text-lines renderer
 * get a new instance per resolution. Most calculators, factories, barcode renderers, checksum
 * calculators, content parsers and barcode info objects are singletons. Many share one interface,
 * so they are told apart by a string name that consumers pass when resolving.
 */
#region

using System;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Norbeza.Infrastructure.Serializers;
using Prism.Ioc;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models.Barcodes;
using Ralsalor.Common.Rendering;
using Ralsalor.Common.Services;
using Ralsalor.Rendering;
using Ralsalor.Rendering.Drawing;

#endregion

namespace Ralsalor.Rendering.Drawing.Extensions
{
    /// <summary>
    /// Holds only the constant message format and the single extension method, so it has no state
    /// of its own. Every call works on the registry that is passed in.
    /// </summary>
    public static class PrismIocExtensions
    {
        #region Constants

        /// <summary>
        /// Composite format whose {0} is filled with an interface name. For example, string.Format
        /// with nameof(ISerializer) yields "Type ISerializer is not registered.".
        /// </summary>
        private const string NotRegisteredTypeExceptionMessageFormat = "Type {0} is not registered.";

        #endregion

        #region Extension Methods

        /// <summary>
        /// Precondition: ISerializer and IRenderingInfoService must already be registered on this
        /// same registry, so this call has to come after those registrations in the startup
        /// sequence. The registry itself is returned so further Register calls can be chained.
        /// </summary>
        public static IContainerRegistry RegisterRendering(this IContainerRegistry containerRegistry)
        {
            // IsRegistered looks only at registrations made so far. Calling this method before the
            // serializer is registered fails even if the serializer is registered later.
            if (!containerRegistry.IsRegistered<ISerializer>())
            {
                // Both checks run before any Register call, so when one throws, this method has
                // added nothing to the container.
                throw new ArgumentException(string.Format(NotRegisteredTypeExceptionMessageFormat, nameof(ISerializer)));
            }

            // Same guard as above for the second required service, with the same exception type
            // and message format.
            if (!containerRegistry.IsRegistered<IRenderingInfoService>())
            {
                throw new ArgumentException(string.Format(NotRegisteredTypeExceptionMessageFormat, nameof(IRenderingInfoService)));
            }

            // Unnamed registration, resolved by interface alone; each resolution creates a new
            // renderer.
            containerRegistry.Register<IFrameComponentRenderer, FrameComponentRenderer>();
            // Grid component renderers share one interface, so each is keyed by the name of its
            // settings type. nameof(TextBoxSettings) is the string "TextBoxSettings", and
            // resolving IGridComponentRenderer by that name yields a TextComponentRenderer.
            // Renaming a settings class changes the key with it.
            containerRegistry.Register<IGridComponentRenderer, TextComponentRenderer>(nameof(TextBoxSettings));
            containerRegistry.Register<IGridComponentRenderer, ImageComponentRenderer>(nameof(ImageSettings));
            containerRegistry.Register<IGridComponentRenderer, Barcode1DComponentRenderer>(nameof(Barcode1DSettings));
            containerRegistry.Register<IGridComponentRenderer, BarcodeDataMatrixComponentRenderer>(nameof(DataMatrixSettings));
            containerRegistry.Register<IGridComponentRenderer, BarcodeQrCodeComponentRenderer>(nameof(QrCodeSettings));
            containerRegistry.Register<IGridComponentRenderer, BarcodePdf417ComponentRenderer>(nameof(Pdf417Settings));
            // Hole and indent-hole components follow the same convention: the key is the settings
            // class name, and each resolution creates a new instance.
            containerRegistry.Register<IGridComponentRenderer, HoleComponentRenderer>(nameof(HoleSettings));
            containerRegistry.Register<IGridComponentRenderer, IndentHoleComponentRenderer>(nameof(IndentHoleSettings));
            // Plain Register creates a fresh instance per resolution, unlike the singletons that
            // follow.
            containerRegistry.Register<ITextLinesRenderer, TextLinesRenderer>();

            // RegisterSingleton hands every consumer the same instance for the container's
            // lifetime, so any state such a class keeps is shared across all renderings.
            containerRegistry.RegisterSingleton<ICellDimensionBuilder, CellDimensionBuilder>();
            containerRegistry.RegisterSingleton<ICellPaddingCalculator, CellPaddingCalculator>();
            containerRegistry.RegisterSingleton<ICellPaddingOffsetCalculator, CellPaddingOffsetCalculator>();
            containerRegistry.RegisterSingleton<ITextComponentPositionCalculator, TextComponentPositionCalculator>();
            containerRegistry.RegisterSingleton<IImageComponentPositionCalculator, ImageComponentPositionCalculator>();
            containerRegistry.RegisterSingleton<IBarcodeComponentPositionCalculator, BarcodeComponentPositionCalculator>();
            containerRegistry.RegisterSingleton<IImageComponentAutoSizeCalculator, ImageComponentAutoSizeCalculator>();
            // The four barcode auto-size calculators share one interface and are keyed by settings
            // type name, the same keys used for the grid component renderers. A settings name can
            // therefore select both a renderer and its size calculator. No 1D entry exists beyond
            // Barcode1DSettings; each 2D format has its own.
            containerRegistry.RegisterSingleton<IBarcodeComponentAutoSizeCalculator, Barcode1DComponentAutoSizeCalculator>(nameof(Barcode1DSettings));
            containerRegistry.RegisterSingleton<IBarcodeComponentAutoSizeCalculator, DataMatrixComponentAutoSizeCalculator>(nameof(DataMatrixSettings));
            containerRegistry.RegisterSingleton<IBarcodeComponentAutoSizeCalculator, QrCodeComponentAutoSizeCalculator>(nameof(QrCodeSettings));
            containerRegistry.RegisterSingleton<IBarcodeComponentAutoSizeCalculator, Pdf417ComponentAutoSizeCalculator>(nameof(Pdf417Settings));
            containerRegistry.RegisterSingleton<ITextBoxComponentAutoSizeCalculator, TextBoxComponentAutoSizeCalculator>();
            // The font style factory and alignment service are unnamed singletons, one instance
            // each per container.
            containerRegistry.RegisterSingleton<IFontStyleFactory, FontStyleFactory>();
            containerRegistry.RegisterSingleton<IDetermineAlignmentService, DetermineAlignmentService>();
            // BitmapGraphicsFactory is mapped to both the non-generic IGraphicsFactory and the
            // System.Drawing.Bitmap-typed IGraphicsFactory, so either interface resolves to this
            // implementation.
            containerRegistry.RegisterSingleton<IGraphicsFactory, BitmapGraphicsFactory>();
            containerRegistry.RegisterSingleton<IGraphicsFactory<System.Drawing.Bitmap>, BitmapGraphicsFactory>();
            // These two barcode helpers are registered per resolution, not as singletons, even
            // though they sit among singleton registrations.
            containerRegistry.Register<IParametrizedBarcodeRenderer, RectangleBarcodeRenderer>();
            containerRegistry.Register<IBarcodeRectangleWriter, BarcodeRectangleWriter>();

            // Eight encoding option builders share one interface and are keyed by a literal equal
            // to the class name. They cover DataMatrix and QR Code, plain and GS1, each with an
            // auto and a specific variant. Consumers must pass the exact string shown.
            containerRegistry.RegisterSingleton<IEncodingOptionsBuilder, DataMatrixAutoEncodingOptionsBuilder>("DataMatrixAutoEncodingOptionsBuilder");
            containerRegistry.RegisterSingleton<IEncodingOptionsBuilder, DataMatrixSpecificEncodingOptionsBuilder>("DataMatrixSpecificEncodingOptionsBuilder");
            containerRegistry.RegisterSingleton<IEncodingOptionsBuilder, Gs1DataMatrixAutoEncodingOptionsBuilder>("Gs1DataMatrixAutoEncodingOptionsBuilder");
            containerRegistry.RegisterSingleton<IEncodingOptionsBuilder, Gs1DataMatrixSpecificEncodingOptionsBuilder>("Gs1DataMatrixSpecificEncodingOptionsBuilder");
            containerRegistry.RegisterSingleton<IEncodingOptionsBuilder, QrCodeAutoEncodingOptionsBuilder>("QrCodeAutoEncodingOptionsBuilder");
            containerRegistry.RegisterSingleton<IEncodingOptionsBuilder, QrCodeSpecificEncodingOptionsBuilder>("QrCodeSpecificEncodingOptionsBuilder");
            containerRegistry.RegisterSingleton<IEncodingOptionsBuilder, Gs1QrCodeAutoEncodingOptionsBuilder>("Gs1QrCodeAutoEncodingOptionsBuilder");
            containerRegistry.RegisterSingleton<IEncodingOptionsBuilder, Gs1QrCodeSpecificEncodingOptionsBuilder>("Gs1QrCodeSpecificEncodingOptionsBuilder");

            // Barcode interchangers are keyed by literal names. These keys are looked up by exact
            // string, so a resolver must match the spelling and case used here.
            containerRegistry.RegisterSingleton<IBarcodeInterchanger, LinearBarcodeInterchanger>("LinearBarcodeInterchanger");
            containerRegistry.RegisterSingleton<IBarcodeInterchanger, Code39BarcodeInterchanger>("Code39BarcodeInterchanger");
            containerRegistry.RegisterSingleton<IBarcodeInterchanger, Ean8BarcodeInterchanger>("Ean8BarcodeInterchanger");
            containerRegistry.RegisterSingleton<IBarcodeInterchanger, Ean13BarcodeInterchanger>("Ean13BarcodeInterchanger");
            // The UPC keys here are upper-case, "UPCABarcodeInterchanger" and
            // "UPCEBarcodeInterchanger", while the text renderers below use
            // "UpcaBarcodeTextRenderer" and "UpceBarcodeTextRenderer". A lookup must use the form
            // registered for that interface.
            containerRegistry.RegisterSingleton<IBarcodeInterchanger, UpcaBarcodeInterchanger>("UPCABarcodeInterchanger");
            containerRegistry.RegisterSingleton<IBarcodeInterchanger, UpceBarcodeInterchanger>("UPCEBarcodeInterchanger");
            containerRegistry.RegisterSingleton<IBarcodeInterchanger, MatrixBarcodeInterchanger>("MatrixBarcodeInterchanger");

            // Text renderers exist for the linear fallback and for EAN-8, EAN-13, UPC-A and UPC-E;
            // there are five named entries under IBarcodeTextRenderer.
            containerRegistry.RegisterSingleton<IBarcodeTextRenderer, LinearBarcodeTextRenderer>("LinearBarcodeTextRenderer");
            containerRegistry.RegisterSingleton<IBarcodeTextRenderer, Ean8BarcodeTextRenderer>("Ean8BarcodeTextRenderer");
            containerRegistry.RegisterSingleton<IBarcodeTextRenderer, Ean13BarcodeTextRenderer>("Ean13BarcodeTextRenderer");
            containerRegistry.RegisterSingleton<IBarcodeTextRenderer, UpcaBarcodeTextRenderer>("UpcaBarcodeTextRenderer");
            containerRegistry.RegisterSingleton<IBarcodeTextRenderer, UpceBarcodeTextRenderer>("UpceBarcodeTextRenderer");

            // There are fifteen checksum calculators, one per symbology or Code 128 subset, all
            // singletons keyed by name.
            containerRegistry.RegisterSingleton<IBarcodeChecksumCalculator, Code128AutoChecksumCalculator>("Code128AutoChecksumCalculator");
            // nameof(Code128AChecksumCalculator) evaluates to "Code128AChecksumCalculator", the
            // same kind of key as the literals around it.
            containerRegistry.RegisterSingleton<IBarcodeChecksumCalculator, Code128AChecksumCalculator>(nameof(Code128AChecksumCalculator));
            containerRegistry.RegisterSingleton<IBarcodeChecksumCalculator, Code128BChecksumCalculator>("Code128BChecksumCalculator");
            containerRegistry.RegisterSingleton<IBarcodeChecksumCalculator, Code128CChecksumCalculator>("Code128CChecksumCalculator");
            containerRegistry.RegisterSingleton<IBarcodeChecksumCalculator, Code39ChecksumCalculator>("Code39ChecksumCalculator");
            containerRegistry.RegisterSingleton<IBarcodeChecksumCalculator, Code39ExtendedChecksumCalculator>("Code39ExtendedChecksumCalculator");
            containerRegistry.RegisterSingleton<IBarcodeChecksumCalculator, Code93ChecksumCalculator>("Code93ChecksumCalculator");
            containerRegistry.RegisterSingleton<IBarcodeChecksumCalculator, Code93ExtendedChecksumCalculator>("Code93ExtendedChecksumCalculator");
            containerRegistry.RegisterSingleton<IBarcodeChecksumCalculator, Ean8ChecksumCalculator>("Ean8ChecksumCalculator");
            containerRegistry.RegisterSingleton<IBarcodeChecksumCalculator, Ean13ChecksumCalculator>("Ean13ChecksumCalculator");
            containerRegistry.RegisterSingleton<IBarcodeChecksumCalculator, UpcaChecksumCalculator>("UpcaChecksumCalculator");
            containerRegistry.RegisterSingleton<IBarcodeChecksumCalculator, UpceChecksumCalculator>("UpceChecksumCalculator");
            containerRegistry.RegisterSingleton<IBarcodeChecksumCalculator, CodabarChecksumCalculator>("CodabarChecksumCalculator");
            containerRegistry.RegisterSingleton<IBarcodeChecksumCalculator, ItfChecksumCalculator>("ItfChecksumCalculator");
            containerRegistry.RegisterSingleton<IBarcodeChecksumCalculator, MsiChecksumCalculator>("MsiChecksumCalculator");

            // The GS1 content parsers are unnamed, because each has its own interface: general,
            // Code 128 and QR Code.
            containerRegistry.RegisterSingleton<IGs1ContentParser, Gs1ContentParser>();
            containerRegistry.RegisterSingleton<IGs1Code128ContentParser, Gs1Code128ContentParser>();
            containerRegistry.RegisterSingleton<IGs1QrCodeContentParser, Gs1QrCodeContentParser>();

            // There are fourteen barcode size calculators, keyed like the checksum calculators.
            // The Code128A entry uses nameof, which produces "Code128ABarcodeSizeCalculator".
            containerRegistry.RegisterSingleton<IBarcodeSizeCalculator, Code128AutoBarcodeSizeCalculator>("Code128AutoBarcodeSizeCalculator");
            containerRegistry.RegisterSingleton<IBarcodeSizeCalculator, Code128ABarcodeSizeCalculator>(nameof(Code128ABarcodeSizeCalculator));
            containerRegistry.RegisterSingleton<IBarcodeSizeCalculator, Code128BBarcodeSizeCalculator>("Code128BBarcodeSizeCalculator");
            containerRegistry.RegisterSingleton<IBarcodeSizeCalculator, Code128CBarcodeSizeCalculator>("Code128CBarcodeSizeCalculator");
            containerRegistry.RegisterSingleton<IBarcodeSizeCalculator, Code39BarcodeSizeCalculator>("Code39BarcodeSizeCalculator");
            containerRegistry.RegisterSingleton<IBarcodeSizeCalculator, Code93BarcodeSizeCalculator>("Code93BarcodeSizeCalculator");
            containerRegistry.RegisterSingleton<IBarcodeSizeCalculator, Ean8BarcodeSizeCalculator>("Ean8BarcodeSizeCalculator");
            containerRegistry.RegisterSingleton<IBarcodeSizeCalculator, Ean13BarcodeSizeCalculator>("Ean13BarcodeSizeCalculator");
            containerRegistry.RegisterSingleton<IBarcodeSizeCalculator, CodabarBarcodeSizeCalculator>("CodabarBarcodeSizeCalculator");
            containerRegistry.RegisterSingleton<IBarcodeSizeCalculator, ItfBarcodeSizeCalculator>("ItfBarcodeSizeCalculator");
            containerRegistry.RegisterSingleton<IBarcodeSizeCalculator, MsiBarcodeSizeCalculator>("MsiBarcodeSizeCalculator");
            containerRegistry.RegisterSingleton<IBarcodeSizeCalculator, UpcaBarcodeSizeCalculator>("UpcaBarcodeSizeCalculator");
            containerRegistry.RegisterSingleton<IBarcodeSizeCalculator, UpceBarcodeSizeCalculator>("UpceBarcodeSizeCalculator");
            containerRegistry.RegisterSingleton<IBarcodeSizeCalculator, Gs1Code128BarcodeSizeCalculator>("Gs1Code128BarcodeSizeCalculator");

            // The standard-size calculators for DataMatrix and PDF417 each have their own
            // interface, so they need no name.
            containerRegistry.RegisterSingleton<IDataMatrixStandardSizeCalculator, DataMatrixStandardSizeCalculator>();
            containerRegistry.RegisterSingleton<IPdf417StandardSizeCalculator, Pdf417StandardSizeCalculator>();
            // Barcode renderers share IBarcodeRenderer and are keyed by a literal matching the
            // class name. The list covers the 2D formats, their GS1 variants and the linear
            // symbologies.
            containerRegistry.RegisterSingleton<IBarcodeRenderer, DataMatrixRenderer>("DataMatrixRenderer");
            containerRegistry.RegisterSingleton<IBarcodeRenderer, QrCodeRenderer>("QrCodeRenderer");
            containerRegistry.RegisterSingleton<IBarcodeRenderer, Pdf417CodeRenderer>("Pdf417CodeRenderer");
            containerRegistry.RegisterSingleton<IBarcodeRenderer, Gs1DataMatrixRenderer>("Gs1DataMatrixRenderer");
            containerRegistry.RegisterSingleton<IBarcodeRenderer, Gs1QrCodeRenderer>("Gs1QrCodeRenderer");
            containerRegistry.RegisterSingleton<IBarcodeRenderer, Code128BarcodeRenderer>("Code128BarcodeRenderer");
            containerRegistry.RegisterSingleton<IBarcodeRenderer, Ean8BarcodeRenderer>("Ean8BarcodeRenderer");
            containerRegistry.RegisterSingleton<IBarcodeRenderer, Ean13BarcodeRenderer>("Ean13BarcodeRenderer");
            containerRegistry.RegisterSingleton<IBarcodeRenderer, Code39BarcodeRenderer>("Code39BarcodeRenderer");
            containerRegistry.RegisterSingleton<IBarcodeRenderer, Code93BarcodeRenderer>("Code93BarcodeRenderer");
            containerRegistry.RegisterSingleton<IBarcodeRenderer, MsiBarcodeRenderer>("MsiBarcodeRenderer");
            containerRegistry.RegisterSingleton<IBarcodeRenderer, ItfBarcodeRenderer>("ItfBarcodeRenderer");
            containerRegistry.RegisterSingleton<IBarcodeRenderer, CodabarBarcodeRenderer>("CodabarBarcodeRenderer");
            containerRegistry.RegisterSingleton<IBarcodeRenderer, UpcaBarcodeRenderer>("UpcaBarcodeRenderer");
            containerRegistry.RegisterSingleton<IBarcodeRenderer, UpceBarcodeRenderer>("UpceBarcodeRenderer");
            containerRegistry.RegisterSingleton<IBarcodeRenderer, Gs1Code128BarcodeRenderer>("Gs1Code128BarcodeRenderer");
            containerRegistry.RegisterSingleton<IBarcodeRenderer, Gs1Code128BarcodeRenderer>("Gs1Code128BarcodeRenderer");

            // Barcode info singletons are keyed by class name. The keys include symbologies such
            // as Code11, Postnet and Code25, which have no renderer or checksum key in this
            // method.
            containerRegistry.RegisterSingleton<IBarcodeInfo, Code128Info>("Code128Info");
            containerRegistry.RegisterSingleton<IBarcodeInfo, Code128AInfo>("Code128AInfo");
            containerRegistry.RegisterSingleton<IBarcodeInfo, Code128BInfo>("Code128BInfo");
            containerRegistry.RegisterSingleton<IBarcodeInfo, Code128CInfo>("Code128CInfo");
            containerRegistry.RegisterSingleton<IBarcodeInfo, Code39Info>("Code39Info");
            containerRegistry.RegisterSingleton<IBarcodeInfo, Code39ExtendedInfo>("Code39ExtendedInfo");
            containerRegistry.RegisterSingleton<IBarcodeInfo, Ean13Info>("Ean13Info");
            containerRegistry.RegisterSingleton<IBarcodeInfo, Ean8Info>("Ean8Info");
            containerRegistry.RegisterSingleton<IBarcodeInfo, Code11Info>("Code11Info");
            containerRegistry.RegisterSingleton<IBarcodeInfo, CodeMsiInfo>("CodeMsiInfo");
            containerRegistry.RegisterSingleton<IBarcodeInfo, PostnetInfo>("PostnetInfo");
            containerRegistry.RegisterSingleton<IBarcodeInfo, Code25StandardInfo>("Code25StandardInfo");
            containerRegistry.RegisterSingleton<IBarcodeInfo, Code25InterleavedInfo>("Code25InterleavedInfo");
            containerRegistry.RegisterSingleton<IBarcodeInfo, Code93Info>("Code93Info");
            containerRegistry.RegisterSingleton<IBarcodeInfo, Code93ExtendedInfo>("Code93ExtendedInfo");
            containerRegistry.RegisterSingleton<IBarcodeInfo, CodeUpcaInfo>("CodeUpcaInfo");
            containerRegistry.RegisterSingleton<IBarcodeInfo, CodeUpceInfo>("CodeUpceInfo");
            containerRegistry.RegisterSingleton<IBarcodeInfo, CodebarInfo>("CodebarInfo");
            containerRegistry.RegisterSingleton<IBarcodeInfo, Pdf417Info>("Pdf417Info");
            containerRegistry.RegisterSingleton<IBarcodeInfo, QrCodeInfo>("QrCodeInfo");
            containerRegistry.RegisterSingleton<IBarcodeInfo, DataMatrixInfo>("DataMatrixInfo");
            containerRegistry.RegisterSingleton<IBarcodeInfo, Gs1Code128Info>("Gs1Code128Info");
            containerRegistry.RegisterSingleton<IBarcodeInfo, Gs1DataMatrixInfo>("Gs1DataMatrixInfo");
            containerRegistry.RegisterSingleton<IBarcodeInfo, Gs1QrCodeInfo>("Gs1QrCodeInfo");
            // Image compression and conversion are unnamed singletons, resolved by interface
            // alone.
            containerRegistry.RegisterSingleton<IImageCompressor, ImageCompressor>();
            containerRegistry.RegisterSingleton<IBasicImageConverter, BasicImageConverter>();
            containerRegistry.RegisterSingleton<IOuterFrameOffsetCalculator, OuterFrameOffsetCalculator>();
            containerRegistry.RegisterSingleton<IFrameMatrixBuilder, FrameMatrixBuilder>();
            containerRegistry.RegisterSingleton<IMarkerGridSizesCalculator, MarkerGridSizesCalculator>();
            // Only the single-sided marker grid dimension calculator is registered, and only under
            // this name, so it is reached by passing that exact key.
            containerRegistry.RegisterSingleton<IMarkerGridDimensionCalculator, SingleSidedMarkerGridDimensionCalculator>("SingleSidedMarkerGridDimensionCalculator");
            // The text model builder, splitter, font metrics service and the three text
            // information factories are unnamed singletons, each with a distinct interface.
            containerRegistry.RegisterSingleton<ITextModelBuilder, TextModelBuilder>();
            containerRegistry.RegisterSingleton<IImageSizeCalculator, ImageSizeCalculator>();
            containerRegistry.RegisterSingleton<ITextSpliterService, TextSpliterService>();
            containerRegistry.RegisterSingleton<IFontMetricsService, FontMetricsService>();
            containerRegistry.RegisterSingleton<ITextInformationFactory, TextInformationFactory>();
            containerRegistry.RegisterSingleton<ITextLineInformationFactory, TextLineInformationFactory>();
            containerRegistry.RegisterSingleton<ITextLinesInformationFactory, TextLinesInformationFactory>();
            // The same registry instance is returned, holding all the registrations above, so the
            // caller can keep chaining calls on it.
            return containerRegistry;
        }

        #endregion
    }
}
