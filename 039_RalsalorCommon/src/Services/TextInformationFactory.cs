/*
 * Measures one text part and records both its reserved size and its ink bounding box. Subscript
 * and superscript parts are measured with the style from CreateForIndexedText. The result starts
 * with the reserved size at origin 0,0. Ink above the top (negative box Y) moves Y up and enlarges
 * the height. First and last parts are trimmed by their side bearing. When UseBoundingBox is set,
 * the box replaces position and size, while InlineWidth stays the reserved width.
 */
using Ralsalor.Common.Extensions;
using Ralsalor.Common.Models;
using Ralsalor.Common.Enums;
using Ralsalor.Common.Graphics;

namespace Ralsalor.Common.Services
{
	public class TextInformationFactory : ITextInformationFactory
	{
		private readonly IRenderingInfoService _renderingInfoService;

		private readonly IFontStyleFactory _fontStyleFactory;

		public TextInformationFactory(IRenderingInfoService renderingInfoService, IFontStyleFactory fontStyleFactory)
		{
			_renderingInfoService = renderingInfoService;
			_fontStyleFactory = fontStyleFactory;
		}

		public ITextInformation CreateFor(IGraphicsWrapper graphics, ITextPart textPart, IFontStyle fontStyle, IFontMetrics fontMetrics, IFontMetrics symbolMetrics, bool optimize)
		{
			var factoryFontStyle = fontStyle;
			// HasFlag is used because a part's type can combine Subscript or Superscript with
			// Symbol, as SplitSingleInline does.
			if (textPart.Type.HasFlag(TextTypes.Subscript) || textPart.Type.HasFlag(TextTypes.Superscript))
			{
				factoryFontStyle = _fontStyleFactory.CreateForIndexedText(fontStyle);
			}

			var reservedSize = graphics.MeasureString(textPart, factoryFontStyle, optimize, _renderingInfoService.UseBoundingBox);
			var boundingBox = graphics.MeasureStringBoundingBox(textPart, factoryFontStyle, optimize, _renderingInfoService.UseBoundingBox);

			var information = new TextInformation
			{
				FontMetrics = fontMetrics,

				SymbolMetrics = symbolMetrics,

				BoundingBox = boundingBox,

				ReservedSize = reservedSize,

				FontStyle = factoryFontStyle,

				Text = textPart.Text,

				Type = textPart.Type,

				Position = textPart.Position,

				Width = reservedSize.Width,

				Height = reservedSize.Height,

				X = 0,

				Y = 0,

				InlineWidth = reservedSize.Width
			};

			// Example: box Y -3 and reserved height 20 give Y -3, height 23 and DiacriticsOffset
			// -3.
			if (information.BoundingBox.Y < 0)
			{
				information.DiacriticsOffset = information.BoundingBox.Y;
				information.Y = information.BoundingBox.Y;
				information.Height -= information.BoundingBox.Y;
			}

			if (textPart.Position == TextPositions.First || textPart.Position == TextPositions.Last)
			{
				// Removes half the gap between reserved and ink width, less the box's X offset.
				// Example: reserved 100, box width 90 and box X 2 give 100 - (5 - 2) = 97.
				information.Width -= (reservedSize.Width - boundingBox.Width) / 2 - boundingBox.X;
				information.InlineWidth = information.Width;
			}

			if (!_renderingInfoService.UseBoundingBox)
			{
				return information;
			}

			information.X = information.BoundingBox.X;
			information.Y = information.BoundingBox.Y;
			information.Width = information.BoundingBox.Width;
			// A zero-height box falls back to the reserved height, so the part still occupies
			// vertical space.
			information.Height = information.BoundingBox.Height == 0 ? information.ReservedSize.Height : information.BoundingBox.Height;
			// In this mode InlineWidth goes back to the reserved width, replacing the first/last
			// trim made above.
			information.InlineWidth = reservedSize.Width;

			return information;
		}
	}
}
