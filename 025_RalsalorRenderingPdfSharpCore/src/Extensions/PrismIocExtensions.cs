/*
 * Configures a Prism container for PDF rendering built on PdfSharpCore by adding one registration
 * for each renderer, calculator, parser and barcode helper that the rendering code resolves.
 * RegisterRendering first checks that the caller has already registered ISerializer and
 * IRenderingInfoService, and throws before adding anything if either is absent, so a failed call
 * leaves the container unchanged. It then adds every mapping in sequence and returns the same
 * registry so that calls can be chained. Where one interface has several implementations, each is
 * registered under its class name, so a consumer must resolve it with that exact string.
 */
namespace Ralsalor.Rendering.PdfSharpCore.Extensions
{
    using System;

    using global::PdfSharpCore.Pdf;

    using Prism.Ioc;

    using Ralsalor.Common.Graphics;
    using Ralsalor.Common.Models.Barcodes;
    using Ralsalor.Common.Rendering;
    using Ralsalor.Common.Services;

    using Norbeza.Infrastructure.Serializers;

    /// <summary>
    /// Класс, позволяющий добавить рендеринг в составе библиотеки PdfSharpCore в контейнер Prism.
    /// </summary>
    public static class PrismIocExtensions
    {
        /// <summary>
        /// Формат сообщения об ошибке, если тип не зарегистрирован.
        /// </summary>
        private const string TypeNotRegisteredMessageFormat = "Type {0} is not registered.";

        /// <summary>
        /// Добавление в контейнер Prism рендеринга в составе с библиотекой PdfSharpCore.
        /// </summary>
        /// <returns>Контейнер Prism.</returns>
        public static IContainerRegistry RegisterRendering(this IContainerRegistry containerRegistry)
        {
            // В контейнере должен быть ранее зарегистрированы ISerializer и IRenderingInfoService
            if (!containerRegistry.IsRegistered<ISerializer>())
            {
                // The message is built from the format constant, for example "Type ISerializer is
                // not registered." Because this check runs before any Register call, the caller
                // can add the serializer and call again without first removing partial
                // registrations.
                throw new ArgumentException(string.Format(TypeNotRegisteredMessageFormat, nameof(ISerializer)));
            }

            // nameof on a qualified name yields only the last identifier, so the message here
            // reads "Type IRenderingInfoService is not registered." The namespace is not part of
            // it.
            if (!containerRegistry.IsRegistered<Ralsalor.Common.Services.IRenderingInfoService>())
            {
                // ArgumentException is thrown rather than a container-specific exception, so
                // callers that catch resolution errors from Prism will not catch this one.
                throw new ArgumentException(string.Format(
                    TypeNotRegisteredMessageFormat,
                    nameof(Ralsalor.Common.Services.IRenderingInfoService)));
            }

            // Регистрация рисовальщиков.
            containerRegistry.Register<IFrameComponentRenderer, FrameComponentRenderer>();
            // IGridComponentRenderer has eight implementations in the lines that follow, each
            // registered under the string nameof produces for its class, here
            // "TextComponentRenderer". Renaming any of these classes changes its key, and any code
            // that resolves the renderer by the old string will then fail.
            containerRegistry.Register<IGridComponentRenderer, TextComponentRenderer>(nameof(TextComponentRenderer));
            // Like the other grid renderers, this one uses Register rather than RegisterSingleton,
            // so Prism builds a new instance on every resolve. Per-render state in a renderer
            // therefore is not shared between callers.
            containerRegistry.Register<IGridComponentRenderer, ImageComponentRenderer>(
                nameof(ImageComponentRenderer));
            // The one-dimensional barcode renderer and the three two-dimensional ones that follow
            // all share the grid renderer interface. They are told apart only by their name key.
            containerRegistry.Register<IGridComponentRenderer, Barcode1DComponentRenderer>(
                nameof(Barcode1DComponentRenderer));
            // The key is "BarcodeDataMatrixComponentRenderer". The other grid renderer keys follow
            // the same pattern, one class name per entry, and no name repeats within the
            // interface.
            containerRegistry.Register<IGridComponentRenderer, BarcodeDataMatrixComponentRenderer>(nameof(BarcodeDataMatrixComponentRenderer));
            containerRegistry.Register<IGridComponentRenderer, BarcodeQrCodeComponentRenderer>(
                nameof(BarcodeQrCodeComponentRenderer));
            // The PDF417 component renderer completes the set of four barcode grid renderers. The
            // hole renderers after it take the last two names.
            containerRegistry.Register<IGridComponentRenderer, BarcodePdf417ComponentRenderer>(
                nameof(BarcodePdf417ComponentRenderer));
            // The hole renderers use the same interface and transient lifetime as the text, image
            // and barcode components.
            containerRegistry.Register<IGridComponentRenderer, HoleComponentRenderer>(
                nameof(HoleComponentRenderer));
            containerRegistry.Register<IGridComponentRenderer, IndentHoleComponentRenderer>(
                nameof(IndentHoleComponentRenderer));
            // The text lines renderer is a single unnamed transient registration. Resolving
            // ITextLinesRenderer always yields a new TextLinesRenderer.
            containerRegistry.Register<ITextLinesRenderer, TextLinesRenderer>();

            // Регистрация вспомогательных классов
            containerRegistry.RegisterSingleton<ICellDimensionBuilder, CellDimensionBuilder>();
            // From here on most helpers use RegisterSingleton, so the container hands one shared
            // instance to every consumer. Any field such a helper keeps is shared across all
            // renders that resolve it.
            containerRegistry.RegisterSingleton<ICellPaddingCalculator, CellPaddingCalculator>();
            // The padding and padding-offset calculators are separate unnamed singletons, so each
            // interface resolves to exactly one implementation.
            containerRegistry.RegisterSingleton<ICellPaddingOffsetCalculator, CellPaddingOffsetCalculator>();
            // The text, image and barcode position calculators are registered as three separate
            // unnamed singletons, one per interface.
            containerRegistry.RegisterSingleton<ITextComponentPositionCalculator, TextComponentPositionCalculator>();
            containerRegistry.RegisterSingleton<IImageComponentPositionCalculator, ImageComponentPositionCalculator>();
            containerRegistry.RegisterSingleton<IBarcodeComponentPositionCalculator, BarcodeComponentPositionCalculator>();
            // The image auto-size calculator has its own interface. The barcode auto-size
            // calculators below share one interface and are therefore named.
            containerRegistry.RegisterSingleton<IImageComponentAutoSizeCalculator, ImageComponentAutoSizeCalculator>();
            // Four IBarcodeComponentAutoSizeCalculator implementations are registered:
            // one-dimensional, DataMatrix, QR Code and PDF417. Each is keyed by its class name,
            // for example "QrCodeComponentAutoSizeCalculator".
            containerRegistry.RegisterSingleton<IBarcodeComponentAutoSizeCalculator, Barcode1DComponentAutoSizeCalculator>(
                nameof(Barcode1DComponentAutoSizeCalculator));
            containerRegistry.RegisterSingleton<IBarcodeComponentAutoSizeCalculator, DataMatrixComponentAutoSizeCalculator>(
                nameof(DataMatrixComponentAutoSizeCalculator));
            containerRegistry.RegisterSingleton<IBarcodeComponentAutoSizeCalculator, QrCodeComponentAutoSizeCalculator>(
                nameof(QrCodeComponentAutoSizeCalculator));
            containerRegistry.RegisterSingleton<IBarcodeComponentAutoSizeCalculator, Pdf417ComponentAutoSizeCalculator>(
                nameof(Pdf417ComponentAutoSizeCalculator));
            // The text box auto-size calculator is unnamed because it is the only implementation
            // of its interface here.
            containerRegistry.RegisterSingleton<ITextBoxComponentAutoSizeCalculator, TextBoxComponentAutoSizeCalculator>();
            containerRegistry.RegisterSingleton<IFontStyleFactory, FontStyleFactory>();
            // The font style factory and the alignment service are plain unnamed singletons.
            containerRegistry.RegisterSingleton<IDetermineAlignmentService, DetermineAlignmentService>();

            // XGraphicsFactory is registered both for the non-generic IGraphicsFactory and for
            // IGraphicsFactory<PdfPage>. Code that asks for either form gets this class, created
            // through two separate registration calls.
            containerRegistry.RegisterSingleton<IGraphicsFactory, XGraphicsFactory>();
            containerRegistry.RegisterSingleton<IGraphicsFactory<PdfPage>, XGraphicsFactory>();
            // The parametrized barcode renderer and the rectangle writer are transient, unlike the
            // named barcode renderers further down, which are singletons.
            containerRegistry.Register<IParametrizedBarcodeRenderer, RectangleBarcodeRenderer>();
            containerRegistry.Register<IBarcodeRectangleWriter, BarcodeRectangleWriter>();

            // Eight encoding options builders share IEncodingOptionsBuilder: an auto and a
            // specific variant for each of DataMatrix, GS1 DataMatrix, QR Code and GS1 QR Code.
            // Each is keyed by its class name.
            containerRegistry.RegisterSingleton<IEncodingOptionsBuilder,
                DataMatrixAutoEncodingOptionsBuilder>(nameof(DataMatrixAutoEncodingOptionsBuilder));
            containerRegistry.RegisterSingleton<IEncodingOptionsBuilder,
                DataMatrixSpecificEncodingOptionsBuilder>(nameof(DataMatrixSpecificEncodingOptionsBuilder));
            // GS1 variants are separate registrations with their own keys. Asking for
            // "DataMatrixAutoEncodingOptionsBuilder" never returns the GS1 builder.
            containerRegistry.RegisterSingleton<IEncodingOptionsBuilder,
                Gs1DataMatrixAutoEncodingOptionsBuilder>(nameof(Gs1DataMatrixAutoEncodingOptionsBuilder));
            containerRegistry.RegisterSingleton<IEncodingOptionsBuilder,
                Gs1DataMatrixSpecificEncodingOptionsBuilder>(nameof(Gs1DataMatrixSpecificEncodingOptionsBuilder));
            // The QR Code builders follow the same auto and specific pairing as the DataMatrix
            // builders above.
            containerRegistry.RegisterSingleton<IEncodingOptionsBuilder,
                QrCodeAutoEncodingOptionsBuilder>(nameof(QrCodeAutoEncodingOptionsBuilder));
            containerRegistry.RegisterSingleton<IEncodingOptionsBuilder,
                QrCodeSpecificEncodingOptionsBuilder>(nameof(QrCodeSpecificEncodingOptionsBuilder));
            containerRegistry.RegisterSingleton<IEncodingOptionsBuilder,
                Gs1QrCodeAutoEncodingOptionsBuilder>(nameof(Gs1QrCodeAutoEncodingOptionsBuilder));
            containerRegistry.RegisterSingleton<IEncodingOptionsBuilder,
                Gs1QrCodeSpecificEncodingOptionsBuilder>(nameof(Gs1QrCodeSpecificEncodingOptionsBuilder));

            // Seven barcode interchangers are registered by class name: one linear, five for
            // specific linear symbologies, and one matrix. The string a caller passes decides
            // which one it receives.
            containerRegistry.RegisterSingleton<IBarcodeInterchanger, LinearBarcodeInterchanger>(nameof(LinearBarcodeInterchanger));
            containerRegistry.RegisterSingleton<IBarcodeInterchanger, Code39BarcodeInterchanger>(nameof(Code39BarcodeInterchanger));
            containerRegistry.RegisterSingleton<IBarcodeInterchanger, Ean8BarcodeInterchanger>(nameof(Ean8BarcodeInterchanger));
            containerRegistry.RegisterSingleton<IBarcodeInterchanger, Ean13BarcodeInterchanger>(nameof(Ean13BarcodeInterchanger));
            containerRegistry.RegisterSingleton<IBarcodeInterchanger, UpcaBarcodeInterchanger>(nameof(UpcaBarcodeInterchanger));
            containerRegistry.RegisterSingleton<IBarcodeInterchanger, UpceBarcodeInterchanger>(nameof(UpceBarcodeInterchanger));
            containerRegistry.RegisterSingleton<IBarcodeInterchanger, MatrixBarcodeInterchanger>(nameof(MatrixBarcodeInterchanger));

            // Five barcode text renderers are registered, one generic linear renderer and four
            // tied to EAN-8, EAN-13, UPC-A and UPC-E. Each is keyed by its class name.
            containerRegistry.RegisterSingleton<IBarcodeTextRenderer, LinearBarcodeTextRenderer>(nameof(LinearBarcodeTextRenderer));
            containerRegistry.RegisterSingleton<IBarcodeTextRenderer, Ean8BarcodeTextRenderer>(nameof(Ean8BarcodeTextRenderer));
            containerRegistry.RegisterSingleton<IBarcodeTextRenderer, Ean13BarcodeTextRenderer>(nameof(Ean13BarcodeTextRenderer));
            containerRegistry.RegisterSingleton<IBarcodeTextRenderer, UpcaBarcodeTextRenderer>(nameof(UpcaBarcodeTextRenderer));
            containerRegistry.RegisterSingleton<IBarcodeTextRenderer, UpceBarcodeTextRenderer>(nameof(UpceBarcodeTextRenderer));

            // Fifteen checksum calculators share IBarcodeChecksumCalculator. Code 128 has four
            // keys, auto, A, B and C, and Code 39 and Code 93 each have a plain and an extended
            // key, so a caller must pick the variant by name.
            containerRegistry.RegisterSingleton<IBarcodeChecksumCalculator, Code128AutoChecksumCalculator>(nameof(Code128AutoChecksumCalculator));
            containerRegistry.RegisterSingleton<IBarcodeChecksumCalculator, Code128AChecksumCalculator>(nameof(Code128AChecksumCalculator));
            containerRegistry.RegisterSingleton<IBarcodeChecksumCalculator, Code128BChecksumCalculator>(nameof(Code128BChecksumCalculator));
            containerRegistry.RegisterSingleton<IBarcodeChecksumCalculator, Code128CChecksumCalculator>(nameof(Code128CChecksumCalculator));
            containerRegistry.RegisterSingleton<IBarcodeChecksumCalculator, Code39ChecksumCalculator>(nameof(Code39ChecksumCalculator));
            containerRegistry.RegisterSingleton<IBarcodeChecksumCalculator, Code39ExtendedChecksumCalculator>(nameof(Code39ExtendedChecksumCalculator));
            containerRegistry.RegisterSingleton<IBarcodeChecksumCalculator, Code93ChecksumCalculator>(nameof(Code93ChecksumCalculator));
            containerRegistry.RegisterSingleton<IBarcodeChecksumCalculator, Code93ExtendedChecksumCalculator>(nameof(Code93ExtendedChecksumCalculator));
            // The EAN, UPC, Codabar, ITF and MSI calculators complete the checksum set. Each has a
            // single key matching its class name.
            containerRegistry.RegisterSingleton<IBarcodeChecksumCalculator, Ean8ChecksumCalculator>(nameof(Ean8ChecksumCalculator));
            containerRegistry.RegisterSingleton<IBarcodeChecksumCalculator, Ean13ChecksumCalculator>(nameof(Ean13ChecksumCalculator));
            containerRegistry.RegisterSingleton<IBarcodeChecksumCalculator, UpcaChecksumCalculator>(nameof(UpcaChecksumCalculator));
            containerRegistry.RegisterSingleton<IBarcodeChecksumCalculator, UpceChecksumCalculator>(nameof(UpceChecksumCalculator));
            containerRegistry.RegisterSingleton<IBarcodeChecksumCalculator, CodabarChecksumCalculator>(nameof(CodabarChecksumCalculator));
            containerRegistry.RegisterSingleton<IBarcodeChecksumCalculator, ItfChecksumCalculator>(nameof(ItfChecksumCalculator));
            containerRegistry.RegisterSingleton<IBarcodeChecksumCalculator, MsiChecksumCalculator>(nameof(MsiChecksumCalculator));

            // The three GS1 content parsers each have their own interface, so they are unnamed
            // singletons rather than named entries of one interface.
            containerRegistry.RegisterSingleton<IGs1ContentParser, Gs1ContentParser>();
            containerRegistry.RegisterSingleton<IGs1Code128ContentParser, Gs1Code128ContentParser>();
            containerRegistry.RegisterSingleton<IGs1QrCodeContentParser, Gs1QrCodeContentParser>();

            // Fourteen size calculators are registered under IBarcodeSizeCalculator, including
            // four Code 128 variants and a separate GS1 Code 128 one. Each is keyed by its class
            // name.
            containerRegistry.RegisterSingleton<IBarcodeSizeCalculator, Code128AutoBarcodeSizeCalculator>(
                nameof(Code128AutoBarcodeSizeCalculator));
            containerRegistry.RegisterSingleton<IBarcodeSizeCalculator, Code128ABarcodeSizeCalculator>(
                nameof(Code128ABarcodeSizeCalculator));
            containerRegistry.RegisterSingleton<IBarcodeSizeCalculator, Code128BBarcodeSizeCalculator>(
                nameof(Code128BBarcodeSizeCalculator));
            containerRegistry.RegisterSingleton<IBarcodeSizeCalculator, Code128CBarcodeSizeCalculator>(
                nameof(Code128CBarcodeSizeCalculator));
            // The Code 39 and Code 93 size calculators have one key each, while the checksum
            // calculators above split both symbologies into plain and extended keys.
            containerRegistry.RegisterSingleton<IBarcodeSizeCalculator, Code39BarcodeSizeCalculator>(
                nameof(Code39BarcodeSizeCalculator));
            containerRegistry.RegisterSingleton<IBarcodeSizeCalculator, Code93BarcodeSizeCalculator>(
                nameof(Code93BarcodeSizeCalculator));
            containerRegistry.RegisterSingleton<IBarcodeSizeCalculator, Ean8BarcodeSizeCalculator>(
                nameof(Ean8BarcodeSizeCalculator));
            containerRegistry.RegisterSingleton<IBarcodeSizeCalculator, Ean13BarcodeSizeCalculator>(
                nameof(Ean13BarcodeSizeCalculator));
            containerRegistry.RegisterSingleton<IBarcodeSizeCalculator, CodabarBarcodeSizeCalculator>(
                nameof(CodabarBarcodeSizeCalculator));
            containerRegistry.RegisterSingleton<IBarcodeSizeCalculator, ItfBarcodeSizeCalculator>(
                nameof(ItfBarcodeSizeCalculator));
            containerRegistry.RegisterSingleton<IBarcodeSizeCalculator, MsiBarcodeSizeCalculator>(
                nameof(MsiBarcodeSizeCalculator));
            containerRegistry.RegisterSingleton<IBarcodeSizeCalculator, UpcaBarcodeSizeCalculator>(
                nameof(UpcaBarcodeSizeCalculator));
            containerRegistry.RegisterSingleton<IBarcodeSizeCalculator, UpceBarcodeSizeCalculator>(
                nameof(UpceBarcodeSizeCalculator));
            // GS1 Code 128 has its own size calculator key, separate from the four plain Code 128
            // keys above it.
            containerRegistry.RegisterSingleton<IBarcodeSizeCalculator, Gs1Code128BarcodeSizeCalculator>(
                nameof(Gs1Code128BarcodeSizeCalculator));
            // DataMatrix and PDF417 standard sizes use their own dedicated interfaces rather than
            // IBarcodeSizeCalculator, so they are resolved without a name.
            containerRegistry.RegisterSingleton<IDataMatrixStandardSizeCalculator,
                DataMatrixStandardSizeCalculator>();
            containerRegistry.RegisterSingleton<IPdf417StandardSizeCalculator, Pdf417StandardSizeCalculator>();

            // Sixteen IBarcodeRenderer singletons follow, covering the two-dimensional codes and
            // their GS1 forms first and then the linear symbologies. One shared instance per name
            // is handed to every consumer.
            containerRegistry.RegisterSingleton<IBarcodeRenderer, DataMatrixRenderer>(
                nameof(DataMatrixRenderer));
            containerRegistry.RegisterSingleton<IBarcodeRenderer, QrCodeRenderer>(
                nameof(QrCodeRenderer));
            containerRegistry.RegisterSingleton<IBarcodeRenderer, Pdf417CodeRenderer>(
                nameof(Pdf417CodeRenderer));
            containerRegistry.RegisterSingleton<IBarcodeRenderer, Gs1DataMatrixRenderer>(
                nameof(Gs1DataMatrixRenderer));
            containerRegistry.RegisterSingleton<IBarcodeRenderer, Gs1QrCodeRenderer>(
                nameof(Gs1QrCodeRenderer));
            // Code 128 has a single renderer key, "Code128BarcodeRenderer", while its checksum and
            // size calculators are split into auto, A, B and C keys.
            containerRegistry.RegisterSingleton<IBarcodeRenderer, Code128BarcodeRenderer>(
                nameof(Code128BarcodeRenderer));
            containerRegistry.RegisterSingleton<IBarcodeRenderer, Ean8BarcodeRenderer>(
                nameof(Ean8BarcodeRenderer));
            containerRegistry.RegisterSingleton<IBarcodeRenderer, Ean13BarcodeRenderer>(
                nameof(Ean13BarcodeRenderer));
            containerRegistry.RegisterSingleton<IBarcodeRenderer, Code39BarcodeRenderer>(
                nameof(Code39BarcodeRenderer));
            containerRegistry.RegisterSingleton<IBarcodeRenderer, Code93BarcodeRenderer>(
                nameof(Code93BarcodeRenderer));
            containerRegistry.RegisterSingleton<IBarcodeRenderer, MsiBarcodeRenderer>(
                nameof(MsiBarcodeRenderer));
            containerRegistry.RegisterSingleton<IBarcodeRenderer, ItfBarcodeRenderer>(
                nameof(ItfBarcodeRenderer));
            containerRegistry.RegisterSingleton<IBarcodeRenderer, CodabarBarcodeRenderer>(
                nameof(CodabarBarcodeRenderer));
            containerRegistry.RegisterSingleton<IBarcodeRenderer, UpcaBarcodeRenderer>(
                nameof(UpcaBarcodeRenderer));
            containerRegistry.RegisterSingleton<IBarcodeRenderer, UpceBarcodeRenderer>(
                nameof(UpceBarcodeRenderer));
            // The GS1 Code 128 renderer is the last barcode renderer and is keyed separately from
            // the plain Code 128 renderer.
            containerRegistry.RegisterSingleton<IBarcodeRenderer, Gs1Code128BarcodeRenderer>(
                nameof(Gs1Code128BarcodeRenderer));
            // Twenty-four IBarcodeInfo singletons are registered, one per symbology or variant,
            // each keyed by its class name, for example "Code128AInfo".
            containerRegistry.RegisterSingleton<IBarcodeInfo, Code128Info>(
                nameof(Code128Info));
            containerRegistry.RegisterSingleton<IBarcodeInfo, Code128AInfo>(
                nameof(Code128AInfo));
            containerRegistry.RegisterSingleton<IBarcodeInfo, Code128BInfo>(
                nameof(Code128BInfo));
            containerRegistry.RegisterSingleton<IBarcodeInfo, Code128CInfo>(
                nameof(Code128CInfo));
            containerRegistry.RegisterSingleton<IBarcodeInfo, Code39Info>(
                nameof(Code39Info));
            containerRegistry.RegisterSingleton<IBarcodeInfo, Code39ExtendedInfo>(
                nameof(Code39ExtendedInfo));
            containerRegistry.RegisterSingleton<IBarcodeInfo, Ean13Info>(
                nameof(Ean13Info));
            containerRegistry.RegisterSingleton<IBarcodeInfo, Ean8Info>(
                nameof(Ean8Info));
            // The info entries include Code 11, Postnet and the two Code 2 of 5 forms, which have
            // no renderer registered in this method.
            containerRegistry.RegisterSingleton<IBarcodeInfo, Code11Info>(
                nameof(Code11Info));
            containerRegistry.RegisterSingleton<IBarcodeInfo, CodeMsiInfo>(
                nameof(CodeMsiInfo));
            containerRegistry.RegisterSingleton<IBarcodeInfo, PostnetInfo>(
                nameof(PostnetInfo));
            containerRegistry.RegisterSingleton<IBarcodeInfo, Code25StandardInfo>(
                nameof(Code25StandardInfo));
            containerRegistry.RegisterSingleton<IBarcodeInfo, Code25InterleavedInfo>(
                nameof(Code25InterleavedInfo));
            containerRegistry.RegisterSingleton<IBarcodeInfo, Code93Info>(
                nameof(Code93Info));
            containerRegistry.RegisterSingleton<IBarcodeInfo, Code93ExtendedInfo>(
                nameof(Code93ExtendedInfo));
            containerRegistry.RegisterSingleton<IBarcodeInfo, CodeUpcaInfo>(
                nameof(CodeUpcaInfo));
            containerRegistry.RegisterSingleton<IBarcodeInfo, CodeUpceInfo>(
                nameof(CodeUpceInfo));
            containerRegistry.RegisterSingleton<IBarcodeInfo, CodebarInfo>(
                nameof(CodebarInfo));
            containerRegistry.RegisterSingleton<IBarcodeInfo, Pdf417Info>(
                nameof(Pdf417Info));
            containerRegistry.RegisterSingleton<IBarcodeInfo, QrCodeInfo>(
                nameof(QrCodeInfo));
            containerRegistry.RegisterSingleton<IBarcodeInfo, DataMatrixInfo>(
                nameof(DataMatrixInfo));
            // The three GS1 info entries complete the IBarcodeInfo set and, like the others, are
            // keyed by class name.
            containerRegistry.RegisterSingleton<IBarcodeInfo, Gs1Code128Info>(
                nameof(Gs1Code128Info));
            containerRegistry.RegisterSingleton<IBarcodeInfo, Gs1DataMatrixInfo>(
                nameof(Gs1DataMatrixInfo));
            containerRegistry.RegisterSingleton<IBarcodeInfo, Gs1QrCodeInfo>(
                nameof(Gs1QrCodeInfo));

            // The image compressor and the outer frame offset calculator are unnamed singletons.
            containerRegistry.RegisterSingleton<IImageCompressor, ImageCompressor>();
            containerRegistry.RegisterSingleton<IOuterFrameOffsetCalculator, OuterFrameOffsetCalculator>();
            // The frame matrix builder and the marker grid sizes calculator are single unnamed
            // registrations.
            containerRegistry.RegisterSingleton<IFrameMatrixBuilder, FrameMatrixBuilder>();
            containerRegistry.RegisterSingleton<IMarkerGridSizesCalculator, MarkerGridSizesCalculator>();
            // The marker grid dimension calculator is named
            // "SingleSidedMarkerGridDimensionCalculator" and is the only implementation of its
            // interface registered here. A consumer resolving by that name gets this class.
            containerRegistry.RegisterSingleton<IMarkerGridDimensionCalculator, SingleSidedMarkerGridDimensionCalculator>(
                nameof(SingleSidedMarkerGridDimensionCalculator));

            // The text model, image size, splitting and font metrics services are unnamed
            // singletons, one per interface.
            containerRegistry.RegisterSingleton<ITextModelBuilder, TextModelBuilder>();
            containerRegistry.RegisterSingleton<IImageSizeCalculator, ImageSizeCalculator>();
            containerRegistry.RegisterSingleton<ITextSpliterService, TextSpliterService>();
            containerRegistry.RegisterSingleton<IFontMetricsService, FontMetricsService>();
            // Three information factories, for text, single lines and line collections, each get
            // their own interface and a single shared instance.
            containerRegistry.RegisterSingleton<ITextInformationFactory, TextInformationFactory>();
            containerRegistry.RegisterSingleton<ITextLineInformationFactory, TextLineInformationFactory>();
            containerRegistry.RegisterSingleton<ITextLinesInformationFactory, TextLinesInformationFactory>();
            // The same registry that was passed in is returned, so this call can be chained with
            // other registrations.
            return containerRegistry;
        }
    }
}
