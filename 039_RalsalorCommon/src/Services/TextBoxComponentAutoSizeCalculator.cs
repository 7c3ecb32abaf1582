/*
 * Finds the largest whole-millimetre font size at which a text box's content fits its cell. The
 * text is first measured at 1000 mm, and the size is scaled by the tighter of the width and height
 * ratios. The size then drops 1 mm at a time until the measured content fits, and the result is
 * clamped to 1.5–1000 mm. Measurement runs through the text-lines factory on a measurement
 * graphics created at the resolution's DPI and disposed afterwards. Content width is scaled by the
 * font-width factor before comparison, and GetWidth and GetHeight throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Extensions;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;

namespace Ralsalor.Common.Services
{
	public class TextBoxComponentAutoSizeCalculator : GridComponentAutoSizeCalculatorBase<ITextBoxSettings>, ITextBoxComponentAutoSizeCalculator
	{
		private static readonly decimal MaximumFontSizeInMm = 1000;
		private static readonly decimal MinimumFontSizeInMm = 1.5M;
		/// <summary>
		/// The indexer in CalculateContentSize throws KeyNotFoundException for a FontWidth missing
		/// from this map.
		/// </summary>
		private static readonly IDictionary<FontWidth, double> FontWidthScaleMap = new Dictionary<FontWidth, double>
		{
			[FontWidth.Narrow] = 0.5,
			[FontWidth.SemiNarrow] = 0.75,
			[FontWidth.Standard] = 1.0
		};

		private readonly ITextLinesInformationFactory _textLinesInformationFactory;
		private readonly IResolution _resolution;

		private readonly IGraphicsFactory _graphicsFactory;

		public TextBoxComponentAutoSizeCalculator(
			IGraphicsFactory graphicsFactory,
			IResolution resolution,
			ITextLinesInformationFactory textLinesInformationFactory)
		{
			_graphicsFactory = graphicsFactory;
			_resolution = resolution;
			_textLinesInformationFactory = textLinesInformationFactory;
		}

		public override bool IsSupported(IGridComponentSettings settings)
			=> settings is ITextBoxSettings;

		public decimal RecalculateFontSize(ITextBoxSettings settings, ITextModelBase textModel, IFontStyle fontStyle, ICellDimension cellDimension, bool isAutoSizeMarker)
		{
			// The clone takes the trial sizes below, so the caller's font style keeps its own
			// size.
			var measuringFontStyle = (IFontStyle)fontStyle.Clone();

			measuringFontStyle.FontSizeInMm = (double)MaximumFontSizeInMm;

			// For auto-size markers the width is effectively unbounded, so only the other
			// dimension limits the font.
			var widthLimit = isAutoSizeMarker ? int.MaxValue : cellDimension.Width;

			// For a vertical text box the text's width runs along the cell height, so the two
			// limits swap.
			var containerWidth = IsHorizontal(settings.Orientation) ? widthLimit : cellDimension.Height;
			var containerHeight = IsHorizontal(settings.Orientation) ? cellDimension.Height : widthLimit;

			var fontSizeInMm = 1000;

			using (var graphics = _graphicsFactory.CreateGraphicsForMeasurement((float)_resolution.DotsPerInch))
			{
				var contentSize = CalculateContentSize(graphics, settings, measuringFontStyle, textModel);

				// This is double division. Example: container 400 by 100 dots and content 8000 by
				// 1000 at 1000 mm gives scales 0.05 and 0.1, so 0.05 yields 50 mm.
				var widthScale = containerWidth / contentSize.Width;
				var heightScale = containerHeight / contentSize.Height;

				var scale = Math.Min(widthScale, heightScale);
				// Linear scaling is only an estimate, so the content is measured again at that
				// size; truncation rounds down and Math.Max keeps at least 1 mm.
				fontSizeInMm = Math.Max((int)(fontSizeInMm * scale), 1);
				measuringFontStyle.FontSizeInMm = fontSizeInMm;

				contentSize = CalculateContentSize(graphics, settings, measuringFontStyle, textModel);

				// If even 1 mm overflows, the size reaches 0 and the clamp returns 1.5 mm without
				// a further check.
				while (contentSize.Width > containerWidth || contentSize.Height > containerHeight)
				{
					fontSizeInMm--;
					if (fontSizeInMm <= 0)
						return ((decimal)fontSizeInMm).Clamp(MinimumFontSizeInMm, MaximumFontSizeInMm);

					measuringFontStyle.FontSizeInMm = fontSizeInMm;
					contentSize = CalculateContentSize(graphics, settings, measuringFontStyle, textModel);
				}
			}

			return ((decimal)fontSizeInMm).Clamp(MinimumFontSizeInMm, MaximumFontSizeInMm);
		}

		private TextSize CalculateContentSize(IGraphicsWrapper graphics, ITextBoxSettings settings, IFontStyle fontStyle, ITextModelBase textModel)
		{
			// Only the width is scaled, so a Narrow font halves the measured width and leaves the
			// height unchanged.
			var scale = FontWidthScaleMap[settings.FontWidth];

			var information = _textLinesInformationFactory.CreateFor(graphics, fontStyle, textModel);

			return new TextSize(information.Width * scale, information.Height);
		}

		protected override double GetWidth(ITextBoxSettings settings)
=> throw new NotSupportedException();

		protected override double GetHeight(ITextBoxSettings settings)
=> throw new NotSupportedException();

		private class TextSize
		{
			public TextSize(double width, double height)
			{
				Width = width;
				Height = height;
			}
			public double Width { get; }

			public double Height { get; }
		}
	}
}
