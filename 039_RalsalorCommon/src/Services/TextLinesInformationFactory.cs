/*
 * Measures a whole text model. It splits the model into lines and converts the font size to dots.
 * It then looks up metrics for the text font and for the RalsalorSymbol family at that size and
 * measures each line with both. TextLinesInformation collects the lines, and in bounding-box mode
 * the gaps between lines are added to the height.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Common.Graphics;

namespace Ralsalor.Common.Services
{
	public class TextLinesInformationFactory : ITextLinesInformationFactory
	{
		private const string RalsalorSymbolFontFamilyName = "RalsalorSymbol";

		private readonly ITextLineInformationFactory _textLineInformationFactory;
		private readonly ITextSpliterService _textSpliterService;

		private readonly IFontMetricsService _fontMetricsService;

		private readonly IRenderingInfoService _renderingInfoService;

		public TextLinesInformationFactory(ITextLineInformationFactory textLineInformationFactory, ITextSpliterService textSpliterService, IRenderingInfoService renderingInfoService, IFontMetricsService fontMetricsService)
		{
			_textLineInformationFactory = textLineInformationFactory;

			_textSpliterService = textSpliterService;

			_renderingInfoService = renderingInfoService;

			_fontMetricsService = fontMetricsService;
		}

		public ITextLinesInformation CreateFor(IGraphicsWrapper graphics, IFontStyle fontStyle, ITextModelBase textModel)
		{
			var lines = new List<ITextLineInformation>();

			var splitLines = _textSpliterService.SplitToLines(textModel);
			// The millimetre size is converted with the resolution's factor, and the same dot size
			// is used for both metric lookups.
			var textFontSizeInDots = fontStyle.FontSizeInMm * (double)fontStyle.Resolution.MillimetersToDpiFactor;

			var fontMetrics = _fontMetricsService.GetFor(fontStyle.FamilyName, textFontSizeInDots, fontStyle);

			// The symbol metrics are fetched once and passed to every line, in case the line
			// contains symbol parts.
			var symbolMetricsWithBolding = _fontMetricsService.GetFor(RalsalorSymbolFontFamilyName, textFontSizeInDots, fontStyle);

			foreach (var splitLine in splitLines)
			{
				var lineInformation = _textLineInformationFactory.CreateFor(graphics, splitLine, fontStyle, fontMetrics, symbolMetricsWithBolding);

				lines.Add(lineInformation);
			}

			var summary = new TextLinesInformation(lines);

			if (!_renderingInfoService.UseBoundingBox)
			{
				return summary;
			}

			// The interline gap is 20% of the font size in dots, added once between each pair of
			// lines: 50 dots and 3 lines give a gap of 10 and 20 extra height.
			var interline = textFontSizeInDots * 0.2f;

			summary.Interline = interline;

			summary.Height += (summary.Count - 1) * interline;

			return summary;
		}
	}
}
