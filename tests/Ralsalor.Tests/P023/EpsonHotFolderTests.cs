/*
 * Runs the Epson hot-folder path against a temporary folder on disk: one test renders a page of
 * markers into a PDF and writes it there, and the other checks that a job whose page name is
 * already taken is refused. The constructor builds one fixture per test instance: a unique folder,
 * a matrix strip media, the Epson rendering context filled by the module's start, printer settings
 * from the printer manager, the document renderer and the hot-folder service. Dispose deletes the
 * folder. Warnings go into a list instead of a dialog, so tests can assert on them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Norbeza.Infrastructure.Serializers;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.Content;
using PdfSharpCore.Pdf.Content.Objects;
using PdfSharpCore.Pdf.IO;
using Prism.Events;
using Prism.Ioc;
using Prism.Unity;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;
using Ralsalor.Core;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;
using Ralsalor.Core.Wrappers;
using Ralsalor.Database.Core.Services;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.Printing.EpsonDevices;
using Ralsalor.Printing.EpsonDevices.Models;
using Ralsalor.Printing.EpsonDevices.Services;
using Ralsalor.Printing.Servers;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.Spooling.Models;
using Unity;
using Xunit;
using Margin = Ralsalor.Printing.GridReliant.Services.Margin;

namespace Ralsalor.Tests.P023
{
    public class EpsonHotFolderTests : IDisposable
    {
        /// <summary>
        /// A new GUID in "N" form (32 hex digits, no dashes) gives each test instance its own
        /// folder, so runs never see each other's files.
        /// </summary>
        private readonly string _hotFolder = Path.Combine(Path.GetTempPath(), "p023-" + Guid.NewGuid().ToString("N"));
        private readonly Warnings _warnings = new Warnings();
        private readonly RenderingContext _rendering = new RenderingContext();
        /// <summary>
        /// MatrixWidth 1000 and MatrixHeight 600 come out as the 100 by 60 mm page asserted later.
        /// Columns 2, Rows 3 and RowSectorsCount 2 give 2 × 3 × 2 = 12 labels per page, so 13
        /// copies need a second page.
        /// </summary>
        private readonly MatrixStripMediaDimension _dimension = new MatrixStripMediaDimension
        {
            Id = 7, MediaWidth = 200, MediaHeight = 120, Columns = 2, Rows = 3, RowSectorsCount = 2,
            MatrixWidth = 1000, MatrixHeight = 600, MatrixLeftMargin = 50, MatrixTopMargin = 50,
            ColumnWidth = 40, RowHeight = 10, ColumnsSpacer = 5, RowsSpacer = 8
        };
        private readonly MarkingDocument _document = new MarkingDocument { Name = "Doc", DeviceId = PrintersCodes.Epson, MediaId = 3 };
        private readonly Media _media;
        private readonly IPrintDialogPrinterSettings _printerSettings;
        private readonly EpsonMarkersPrintDocumentRenderer _renderer;
        private readonly EpsonHotFolderService _hotFolderService;

        public EpsonHotFolderTests()
        {
            // The folder has to exist before the first write and before the busy file is put in
            // it.
            Directory.CreateDirectory(_hotFolder);
            _media = new Media { Id = 3, MediaDimension = _dimension };
            var events = new EventAggregator();
            // The module joins the rendering context on start (RegisterTypes also registers the
            // WPF properties dialog, which Mono cannot load, so the services are built as it
            // registers them).
            var container = new UnityContainerExtension();
            // Both instances are in the container before OnInitialized runs, and it is there that
            // the module joins the rendering context. The renderer below resolves its grid
            // calculators from this same context.
            container.RegisterInstance<IEpsonRenderingContext>(_rendering);
            container.RegisterInstance<IRenderingInfoService>(new RenderingInfo());
            new EpsonModule(events, null).OnInitialized(container);

            var printSettings = new PrintSettingsService(new ProgramSettings(), new Serializer(new SerializationMappings()));
            // The manager builds fresh dialog settings through the factory lambda and looks up
            // media in a repository that holds only the test media. Both tests share the resulting
            // printer settings.
            _printerSettings = new EpsonPrinterManager(() => new EpsonPrintDialogPrinterSettings(events, printSettings), new Medias(_media),
                Core.Models.Resolutions.Instance.Navigator).PrinterSettings(true, _document, 0);
            // The renderer is wired as the module would wire it. It gets one content-image service
            // over the shared context, the context's grid calculators, and row and column matrix
            // layouts.
            _renderer = new EpsonMarkersPrintDocumentRenderer(new[] { new EpsonMarkerContentImageService(_rendering) }, _rendering,
                _rendering.Resolve<IMarkerGridDimensionCalculator[]>(), null, new IMatrixLayoutService[] { new MatrixRowLayoutService(), new MatrixColumnLayoutService() });
            // The hot-folder path points at the temporary folder. Access goes through the real
            // file, directory and path wrappers, so files land on disk and can be read back.
            _hotFolderService = new EpsonHotFolderService(new DefaultSettingsWrapper { EpsonHotFolderPath = _hotFolder },
                new LocalStorageWrapper(new FileWrapper(), new DirectoryWrapper(), new PathWrapper()), _warnings);
        }

        /// <summary>
        /// The recursive delete also removes written PDFs and the busy file.
        /// </summary>
        public void Dispose() => Directory.Delete(_hotFolder, true);

        [Fact]
        public void APageOfMarkersIsWrittenAsAPdfIntoTheHotFolder()
        {
            // Zero margins over the shared printer settings.
            var mediaSettings = new PrintMediaSettings(0, new Margin(0, 0), _printerSettings);
            // No view models are passed, yet the test draws into pdf.Pages[0], so it relies on the
            // renderer creating at least one page.
            var pdf = _renderer.CreateDocumentFor(new List<IMarkerViewModel>(), _media, mediaSettings);

            // The content of one marker, drawn on the page as the page renderer draws each marker
            // (its marker view models are WPF objects, which Mono cannot load).
            var frame = new FrameSettings(new List<decimal> { 100 }, new List<decimal> { 100 }) { Width = 20, ColumnsNumber = 1, RowsNumber = 1 };
            var text = new TextBoxSettings { Id = Guid.NewGuid(), FontSize = 5, FontFamily = "DejaVu Sans", RowSpan = 1, ColSpan = 1 };
            var components = new List<IComponentSettings> { frame, text };
            // Single fails the test unless exactly one calculator supports the frame.
            var grid = _rendering.Resolve<IMarkerGridDimensionCalculator[]>().Single(c => c.IsSupported(frame))
                .Calculate(12, components, new List<ITextModelBase> { new TextModel("L1") }, false, 20, _printerSettings.Resolution);
            // The using block disposes the page graphics before the document is written.
            using (var graphics = _rendering.Resolve<IGraphicsFactory<PdfPage>>().CreateGraphics(pdf.Pages[0]))
            {
                // The marker data binds "L1" to the text box through its Id. Without that key
                // match the box would get no value.
                new EpsonMarkerContentImageService(_rendering).GenerateContentImages(
                    graphics, new List<IMarkerData> { new MarkerData { Key = text.Id, Value = "L1" } }, components, mediaSettings, grid, false);
            }

            // WriteFile reports success as a bool. The name has no extension, and the file is read
            // back under exactly that name.
            Assert.True(_hotFolderService.WriteFile("Doc_1", pdf));

            // Import mode opens the written file for reading only.
            var read = PdfReader.Open(Path.Combine(_hotFolder, "Doc_1"), PdfDocumentOpenMode.Import);
            // Assert.Single checks that there is exactly one page and returns it.
            var page = Assert.Single(read.Pages.Cast<PdfPage>());
            // The page is the matrix: 100 by 60 mm.
            Assert.Equal(100, page.Width.Millimeter, 1);
            // The precision argument of 1 compares both sizes rounded to one decimal place.
            Assert.Equal(60, page.Height.Millimeter, 1);
            // The Epson text wrapper puts the marker's text in as a bitmap.
            Assert.Contains("Do", ContentReader.ReadContent(page).OfType<COperator>().Select(o => o.OpCode.Name));
            // The successful path raises no warning.
            Assert.Empty(_warnings.Shown);
        }

        [Fact]
        public void ATakenPageNameStopsTheJobBeforeAnyPageIsWritten()
        {
            // The template name and the shared printer settings form the job settings.
            var settings = new SpoolerPrintSettings(null, "template") { PrinterSettings = _printerSettings };
            // A pre-existing Doc_2 takes the name of the job's second page.
            File.WriteAllText(Path.Combine(_hotFolder, "Doc_2"), "busy");
            // 13 labels on a page of 2 columns, 3 rows and 2 sectors make the pages Doc_1 and Doc_2.
            var markers = new List<IMarker> { new Marker { NumberOfCopies = 13 } };
            // The request carries the test document, whose Name "Doc" is the stem of the page
            // names.
            var task = new PrintDocumentTask(new PrintDocumentRequest(_document, null, settings));
            // NoViewModels returns null for each marker view model, so the name check has to pass
            // or fail without any rendered marker.
            var documents = new EpsonDocumentService(_renderer, new NoViewModels(), _hotFolderService, _warnings);

            // False is the refused job.
            Assert.False(documents.CreateAndSendDocument(markers, _media, task));

            // Exactly one warning is shown, and it names the taken file.
            Assert.Contains("Doc_2", Assert.Single(_warnings.Shown));
            // Only the busy file is left. Doc_1 had a free name but was still not written, so all
            // names are checked before any page is written.
            Assert.Equal(new[] { "Doc_2" }, Directory.GetFiles(_hotFolder).Select(Path.GetFileName));
        }

        /// <summary>
        /// The shell's Epson rendering context (038): a container of its own with the Epson rendering
        /// registrations; only DejaVu is installed here, so it stands in for the packaged symbol font.
        /// </summary>
        private sealed class RenderingContext : EpsonRenderingContextBase, IEpsonRenderingContext
        {
            /// <summary>
            /// Each context has its own container, separate from the one the module was started
            /// with.
            /// </summary>
            private readonly IContainerRegistry _registry = new UnityContainerExtension();

            /// <summary>
            /// The info service is registered first, then the base registrations. The DejaVu
            /// provider comes last, so it is the one resolved for that interface.
            /// </summary>
            public void RegisterDependencies(IRenderingInfoService renderingInfoService)
            {
                _registry.RegisterInstance(renderingInfoService);
                RegisterDependencies(_registry);
                _registry.RegisterInstance<Rendering.Drawing.IRalsalorFontFamilyProvider>(new DejaVu());
            }

            /// <summary>
            /// Resolves from the private container, so RegisterDependencies must have run first.
            /// </summary>
            public T Resolve<T>() => _registry.GetContainer().Resolve<T>();
        }

        private sealed class DejaVu : Rendering.Drawing.IRalsalorFontFamilyProvider
        {
            /// <summary>
            /// Each read creates a new FontFamily.
            /// </summary>
            public FontFamily RalsalorSymbolFont => new FontFamily("DejaVu Sans");
        }

        private sealed class RenderingInfo : IRenderingInfoService
        {
            public bool UseBoundingBox => false;
        }

        private sealed class Medias : IMediaRepository
        {
            private readonly IMedia _media;
            public Medias(IMedia media) => _media = media;
            /// <summary>
            /// Any id other than the single media's returns null.
            /// </summary>
            public IMedia GetById(int id) => id == _media.Id ? _media : null;
            public IList<IMedia> GetAll() => new List<IMedia> { _media };
            /// <summary>
            /// The device ids are ignored, and the one media is always returned.
            /// </summary>
            public IList<IMedia> GetBySupportedPrinterIds(ICollection deviceIds) => GetAll();
            public void Save(IMedia item) => throw new NotSupportedException();
            public void Delete(IMedia item) => throw new NotSupportedException();
        }

        /// <summary>
        /// The program settings table with only the default row of the offsets.
        /// </summary>
        private sealed class ProgramSettings : IProgramSettingsManager
        {
            /// <summary>
            /// Every key gets the same JSON with zero left and top matrix offsets.
            /// </summary>
            public SettingsValue GetDefaultValue(string masterId, string itemId) => new SettingsValue("{\"MatrixLeftOffset\":0,\"MatrixTopOffset\":0}", true);
            /// <summary>
            /// No custom value is ever stored.
            /// </summary>
            public SettingsValue GetCustomValue(string masterId, string itemId) => null;
            public void ResetToDefault(string masterId, string itemId) => throw new NotSupportedException();
            public void SaveValue(string masterId, string itemId, string value) => throw new NotSupportedException();
        }

        /// <summary>
        /// Marker view models are WPF objects; the page names are decided before any is rendered.
        /// </summary>
        private sealed class NoViewModels : IPrintManagementService
        {
            public IMarkerPreviewViewModel CreateFor(IList<IMarker> markers, string markerTemplate, IMedia media, IMarkerListWithSettings markerListWithSettings, IPrintDialogPrinterSettings printerSettings) => throw new NotSupportedException();
            /// <summary>
            /// This returns null rather than throwing, so creating view models does not stop a job.
            /// Every other member throws if the code under test reaches it.
            /// </summary>
            public IMarkerViewModel CreateViewModelFor(IMarker marker, string markerTemplate, IMedia media, IMarkerListWithSettings markerListWithSettings, IPrintDialogPrinterSettings printerSettings) => null;
            public decimal CalculateExpectedMediaLengthInCentimeters(int printerId, IMediaDimension mediaDimension, IList<IMarker> markers, int copies, SortingMode sortingMode) => throw new NotSupportedException();
            public IList<IList<IMarker>> SplitToParallelMarkers(int printerId, IList<IMarker> markers, IMediaDimension mediaDimension) => throw new NotSupportedException();
        }

        private sealed class Warnings : IInteractionViewModel
        {
            public List<string> Shown { get; } = new List<string>();
            /// <summary>
            /// Only the content is kept. The title is dropped, so assertions look at the message
            /// text.
            /// </summary>
            public void ShowWarningDialog(string title, string content) => Shown.Add(content);
            public IEventAggregator EventAggregator => throw new NotSupportedException();
            public IClipboardWrapper Clipboard => throw new NotSupportedException();
            public string ShowFolderDialog(string path) => throw new NotSupportedException();
            public void ShowFileDialog(SelectFileNotification notification, Action<SelectFileNotification> callback) => throw new NotSupportedException();
            public void ShowConfirmationDialog(CancelableConfirmation notification) => throw new NotSupportedException();
            public void ShowConfirmationDialog(CancelableConfirmation notification, Action<CancelableConfirmation> callback) => throw new NotSupportedException();
            public void ShowModalDialog(OpenModalDialogNotification notification, Action<OpenModalDialogNotification> callback) => throw new NotSupportedException();
            public void ShowBrowser(string url, string possibleErrorMessage, bool showUrl = true) => throw new NotSupportedException();
        }
    }
}
