/*
 * Builds the information for one line of runs. The splitter cuts the line into typed parts, and
 * the text information factory measures each part with the shared font and symbol metrics.
 * TextLineInformation then collects the parts, with UseBoundingBox passed through to each part's
 * Update and to the line.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Common.Graphics;

namespace Ralsalor.Common.Services
{
	public class TextLineInformationFactory : ITextLineInformationFactory
	{
		private readonly ITextInformationFactory _textInformationFactory;
		private readonly ITextSpliterService _textSpliterService;

		private readonly IRenderingInfoService _renderingInfoService;

		public TextLineInformationFactory(ITextInformationFactory textInformationFactory, ITextSpliterService textSpliterService, IRenderingInfoService renderingInfoService)
		{
			_textInformationFactory = textInformationFactory;

			_textSpliterService = textSpliterService;

			_renderingInfoService = renderingInfoService;
		}

		public ITextLineInformation CreateFor(IGraphicsWrapper graphics, IList<ITextBoxRunModel> line, IFontStyle fontStyle, IFontMetrics fontMetrics, IFontMetrics symbolMetrics)
		{
			var inlines = new List<ITextInformation>();

			foreach (var textPart in _textSpliterService.SplitToTextParts(line))
			{
				// Only Middle parts are measured with optimize set; SplitToTextParts assigns
				// First/Middle/Last only when a line has more than one part.
				var optimize = textPart.Position == Enums.TextPositions.Middle;
				var inlineInformation = _textInformationFactory.CreateFor(graphics, textPart, fontStyle, fontMetrics, symbolMetrics, optimize);
				inlineInformation.Update(_renderingInfoService.UseBoundingBox);
				inlines.Add(inlineInformation);
			}

			return new TextLineInformation(inlines, _renderingInfoService.UseBoundingBox);
		}
	}
}
