/*
 * Draws a marker page into a PDF through the rendering services of a Prism container on Unity,
 * saves it, reads it back with PdfSharpCore and counts the path operators in its content stream.
 * The first test lays out a one-row, two-column frame holding a text cell and a QR cell. It
 * computes the grid with the single-sided calculator, renders each cell with the one renderer that
 * supports it, and then draws the frame. The second test draws a string straight through the text
 * graphics wrapper. Both tests resolve from a new container built by CreateContainer, and small
 * nested classes give fixed resolution, media and font answers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Norbeza.Infrastructure.Serializers;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.Content;
using PdfSharpCore.Pdf.Content.Objects;
using PdfSharpCore.Pdf.IO;
using Prism.Ioc;
using Prism.Unity;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Common.Rendering;
using Ralsalor.Common.Services;
using Ralsalor.Domain.Entities;
using Ralsalor.Rendering.PdfSharpCore;
using Ralsalor.Rendering.PdfSharpCore.Abstract;
using Ralsalor.Rendering.PdfSharpCore.Extensions;
using SixLabors.Fonts;
using Xunit;

namespace Ralsalor.Tests.P025
{
    public class PdfMarkerPageTests
    {
        /// <summary>
        /// One instance shared by the container registration, the grid calculation, the frame
        /// renderer and TestMediaSettings, so every step of a test converts with the same fixed
        /// values.
        /// </summary>
        private static readonly IResolution Resolution = new TestResolution();

        [Fact]
        public void MarkerPage_IsWrittenAsAPdfThatReadsBack()
        {
            var container = CreateContainer();
            // Two column entries of 50 and one row entry of 100 agree with ColumnsNumber 2 and
            // RowsNumber 1; Width 40 is the same as the 40 mm page width checked after reading
            // back.
            var frame = new FrameSettings(new List<decimal> { 50, 50 }, new List<decimal> { 100 })
            {
                Width = 40, ColumnsNumber = 2, RowsNumber = 1
            };
            // Both cells get fresh ids, which the marker data below uses as keys.
            var text = new TextBoxSettings { Id = Guid.NewGuid(), FontSize = 5, FontFamily = "DejaVu Sans", Alignment = Alignment.Center };
            var qr = new QrCodeSettings { Id = Guid.NewGuid(), Col = 1, CodeType = BarcodeType.QrCode, AutoSize = true, ErrorCorrectionLevel = QrCodeErrorCorrectionLevel.M };
            var cells = new List<IGridComponentSettings> { text, qr };
            foreach (var cell in cells)
            {
                // Every cell spans a single row and column, and all four edges are Solid, the line
                // type of the stroked frame counted at the end.
                cell.RowSpan = 1;
                cell.ColSpan = 1;
                cell.CellFeatures.Left.Type = cell.CellFeatures.Right.Type = cell.CellFeatures.Top.Type = cell.CellFeatures.Bottom.Type = FrameLineType.Solid;
            }

            // Values are keyed by the Id of the cell they belong to: "L1" to the text box and
            // "4711" to the QR code.
            var markerData = new List<IMarkerData>
            {
                new MarkerData { Key = text.Id, Value = "L1" },
                new MarkerData { Key = qr.Id, Value = "4711" }
            };
            // The calculator is a named registration resolved by its class name; the 16 passed
            // first equals the 16 mm page height asserted later, and the text list carries the
            // same "L1" the text cell shows.
            var grid = container.Resolve<IMarkerGridDimensionCalculator>(nameof(SingleSidedMarkerGridDimensionCalculator))
                .Calculate(16, new List<IComponentSettings> { frame, text, qr }, new List<ITextModelBase> { new TextModel("L1") }, false, 0, Resolution);
            var factory = container.Resolve<IGraphicsFactory<PdfPage>>();
            var renderers = container.Resolve<IGridComponentRenderer[]>();

            var document = new PdfDocument();
            // The page is made in dots, 480 wide and 192 high, and joins the document before
            // graphics are opened on it.
            var page = factory.CreateCanvas(480, 192, 300);
            document.AddPage(page);
            // Disposing the graphics at the end of this block ends drawing on the page before the
            // document is saved.
            using (var graphics = factory.CreateGraphics(page))
            {
                foreach (var cell in cells)
                {
                    // Single throws unless exactly one renderer reports support for a cell, so
                    // each cell type must be claimed by one renderer only.
                    renderers.Single(r => r.IsSupported(cell)).Render(graphics, cell, cells, grid, markerData, new TestMediaSettings(), false);
                }

                // The frame is drawn after all cells, from the same cell list and grid.
                container.Resolve<IFrameComponentRenderer>().Render(graphics, cells, grid, 0, Resolution);
            }

            var stream = new MemoryStream();
            // Passing false keeps the memory stream open so PdfReader can read the saved bytes
            // back.
            document.Save(stream, false);
            var read = PdfReader.Open(stream, PdfDocumentOpenMode.Import);

            // Assert.Single fails unless the file has exactly one page, and returns that page.
            var readPage = Assert.Single(read.Pages.Cast<PdfPage>());
            // 480 by 192 dots at 12 dots per millimetre.
            Assert.Equal(40, readPage.Width.Millimeter, 1);
            Assert.Equal(16, readPage.Height.Millimeter, 1);
            // ReadContent parses the page's content stream; keeping only COperator items drops the
            // operands, leaving PDF operator names such as f (fill non-zero), f* (fill even-odd),
            // h (close path) and S (stroke).
            var operators = ContentReader.ReadContent(readPage).OfType<COperator>().Select(o => o.OpCode.Name).ToList();
            // Each glyph of "L1" is one closed outline filled non-zero, the QR modules form one path
            // filled even-odd, and the frame is seven stroked lines around and between the cells.
            var glyphFills = Enumerable.Range(0, operators.Count).Where(i => operators[i] == "f").ToList();
            Assert.Equal(2, glyphFills.Count);
            // The operator right before each non-zero fill must close the path, so no glyph
            // outline is filled while left open.
            Assert.All(glyphFills, i => Assert.Equal("h", operators[i - 1]));
            Assert.Equal(1, operators.Count(o => o == "f*"));
            Assert.Equal(7, operators.Count(o => o == "S"));
        }

        [Fact]
        public void GlyphsWithCounters_FillAllTheirOutlinesAsOnePath()
        {
            var document = new PdfDocument();
            // AddPage with no arguments gives a page of the library's default size; no marker
            // layout or grid is involved in this test.
            var page = document.AddPage();
            var text = new TextInformation
            {
                Text = "O8B",
                FontStyle = new Common.Models.FontStyle("DejaVu Sans", 5, new FontAdorner(false, false, false), FontWidth.Standard, Resolution)
            };
            using (var graphics = XGraphics.FromPdfPage(page))
            {
                // Draws through the text wrapper alone, with no grid or cell renderers, into a 100
                // by 100 rectangle at the origin with a black brush.
                CreateContainer().Resolve<ITextGraphicsWrapper>().DrawString(graphics, XBrushes.Black, text, new GraphicsRect(0, 0, 100, 100), false, false);
            }

            var stream = new MemoryStream();
            document.Save(stream, false);
            var operators = ContentReader.ReadContent(PdfReader.Open(stream, PdfDocumentOpenMode.Import).Pages[0])
                .OfType<COperator>().Select(o => o.OpCode.Name).ToList();
            // One non-zero fill per glyph over all its outlines (O two, 8 and B three each), so the
            // inner outlines, wound against the outer one, stay open.
            Assert.Equal(3, operators.Count(o => o == "f"));
            // Two outlines for O and three each for 8 and B make 2 + 3 + 3 = 8 close-path
            // operators, shared among the three fills.
            Assert.Equal(8, operators.Count(o => o == "h"));
        }

        /// <summary>
        /// Builds a new container on each call, so the two tests never share singletons.
        /// </summary>
        private static IContainerExtension CreateContainer()
        {
            var container = new UnityContainerExtension();
            container.RegisterSingleton<ISerializationMappings, SerializationMappings>();
            container.RegisterSingleton<ISerializer, Serializer>();
            container.RegisterInstance<IRenderingInfoService>(new TestRenderingInfo());
            // Each font interface gets its own TestFonts instance; the class keeps no state, so
            // which instance answers makes no difference.
            container.RegisterInstance<IFontService>(new TestFonts());
            container.RegisterInstance<IFontCollectionService>(new TestFonts());
            container.RegisterInstance<IRalsalorFontFamilyProvider>(new TestFonts());
            container.RegisterInstance<IDetermineSymbolService>(new TestFonts());
            container.RegisterInstance(Resolution);
            // The glyph-outline text chain of this part; Epson printing puts its own text wrapper
            // in its place.
            container.RegisterSingleton<ITextGraphicsWrapper, TextGraphicsWrapperPdfSharpCore>();
            container.RegisterSingleton<IPathFactory, PathFactory>();
            // Two implementations of the same interface are kept apart by registering each under
            // its class name, as with the segment renderers and glyph collection factories below;
            // the first test resolves its grid calculator by name in the same way.
            container.RegisterSingleton<IPolygonPathFactory, PolygonPathFactory>(nameof(PolygonPathFactory));
            container.RegisterSingleton<IPolygonPathFactory, ComplexPolygonPathFactory>(nameof(ComplexPolygonPathFactory));
            container.RegisterSingleton<ISegmentRenderer, LinearLineSegmentRenderer>(nameof(LinearLineSegmentRenderer));
            container.RegisterSingleton<ISegmentRenderer, CubicBezierLineSegmentRenderer>(nameof(CubicBezierLineSegmentRenderer));
            container.RegisterSingleton<ITextLineFactory, TextLineFactory>();
            container.RegisterSingleton<ITextGlyphCollectionFactory, RegularTextGlyphCollectionFactory>(nameof(RegularTextGlyphCollectionFactory));
            container.RegisterSingleton<ITextGlyphCollectionFactory, UnderlineTextGlyphCollectionFactory>(nameof(UnderlineTextGlyphCollectionFactory));
            container.RegisterSingleton<ITextGeometryWrapper, TextGeometryWrapper>();
            container.RegisterRendering();
            return container;
        }

        private sealed class TestResolution : IResolution
        {
            public decimal DotsPerMillimeter => 12;
            public decimal DotsPerInch => 300;
            /// <summary>
            /// DotsPerMillimeter is 12, while this factor works out as 300 / 25.4, about 11.81,
            /// since an inch is 25.4 mm.
            /// </summary>
            public decimal MillimetersToDpiFactor => 300 / 25.4m;
        }

        private sealed class TestMediaSettings : IMediaSettings
        {
            /// <summary>
            /// Height 192 is the canvas height in dots; margins are zero, both scales are 100, and
            /// Resolution returns the shared static instance.
            /// </summary>
            public int Height => 192;
            public int MarginLeft => 0;
            public int MarginTop => 0;
            public decimal ScaleLength => 100;
            public decimal ScaleHeight => 100;
            public bool IsAutoSize { get; set; }
            public IResolution Resolution => PdfMarkerPageTests.Resolution;
        }

        private sealed class TestRenderingInfo : IRenderingInfoService
        {
            public bool UseBoundingBox => false;
        }

        /// <summary>
        /// Only DejaVu is installed here; it stands in for every family asked for, the packaged
        /// symbol font among them.
        /// </summary>
        private sealed class TestFonts : IFontService, IFontCollectionService, IRalsalorFontFamilyProvider, IDetermineSymbolService
        {
            public string[] GetFontNames() => new[] { "DejaVu Sans" };

            /// <summary>
            /// Ignores the requested name; SystemFonts.Get looks DejaVu Sans up among the fonts
            /// installed on the machine, so these tests need that family present.
            /// </summary>
            public FontFamily Find(string fontFamily) => SystemFonts.Get("DejaVu Sans");

            /// <summary>
            /// The cast goes through object because a generic TFont has no direct conversion from
            /// FontFamily; it succeeds only when TFont is a type the returned FontFamily can be
            /// cast to, and otherwise throws InvalidCastException.
            /// </summary>
            public TFont RalsalorSymbolFont<TFont>() => (TFont)(object)SystemFonts.Get("DejaVu Sans");

            /// <summary>
            /// IsSymbol reports false for every character.
            /// </summary>
            public bool IsSymbol(char character) => false;
        }
    }
}
