/*
 * Splits text for measurement at three levels. SplitToSymbolsTextStrings cuts a string into
 * alternating runs of symbol and non-symbol characters, with each character classified by the
 * injected symbol service. SplitToLines breaks a text model's inline runs at line breaks into
 * lists of runs, keeping each run's baseline alignment. SplitToTextParts cuts each run into typed
 * parts and marks the line's first, middle and last parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Ralsalor.Common.Enums;
using Ralsalor.Common.Models;

namespace Ralsalor.Common.Services
{
	public class TextSpliterService : ITextSpliterService
	{
		private readonly IDetermineSymbolService _determineSymbolService;

		public TextSpliterService(IDetermineSymbolService determineSymbolService)
		{
			_determineSymbolService = determineSymbolService;
		}

		public IList<string> SplitToSymbolsTextStrings(string text)
		{
			var textStrings = new List<string>();

			// Null means no run has started, so the first character never closes a run and nothing
			// empty is emitted before it.
			bool? isCurrentSymbol = null;
			var previousBreakPosition = 0;

			for (var i = 0; i < text.Length; i++)
			{
				var isSymbol = _determineSymbolService.IsSymbol(text[i]);

				if (isSymbol == isCurrentSymbol)
				{
					continue;
				}

				if (isCurrentSymbol != null)
				{
					var textString = text.Substring(previousBreakPosition, i - previousBreakPosition);

					textStrings.Add(textString);
				}

				previousBreakPosition = i;
				isCurrentSymbol = isSymbol;
			}

			// The last run is always added, so empty text returns one empty string. For "ab",
			// where only b is a symbol, the result is "a" and then "b".
			var finalText = text.Substring(previousBreakPosition, text.Length - previousBreakPosition);

			textStrings.Add(finalText);

			return textStrings;
		}

		/// <summary>
		/// A line with only one run is left alone, so a blank line keeps its single empty run
		/// instead of becoming an empty list.
		/// </summary>
		private static void RemoveAtIndexWhenEmpty(List<ITextBoxRunModel> line, int index)
		{
			if (line.Count > 1 && line[index].TextValue.Equals(string.Empty))
			{
				line.RemoveAt(index);
			}
		}

		public IList<IList<ITextBoxRunModel>> SplitToLines(ITextModelBase textModel)
		{
			var lines = new List<IList<ITextBoxRunModel>>();

			var currentLine = new List<ITextBoxRunModel>();

			foreach (var inline in textModel.GetInlineContent())
			{
				// Null text counts as empty, and "\r\n" is listed before "\r" so a CRLF pair
				// counts as one break, not two.
				var strings = (inline.TextValue ?? string.Empty).Split(new[]
				{
					"\r\n",
					"\r",
					"\n"
				}, StringSplitOptions.None).ToList();

				// The piece before the first break continues the line already in progress; each
				// later piece starts a new line with the same baseline alignment.
				currentLine.Add(new TextBoxRunModel
				{
					TextValue = strings[0],
					BaselineAlignment = inline.BaselineAlignment
				});

				for (var i = 1; i < strings.Count; i++)
				{
					// Example: runs "A" and "\nB" split into "" and "B". The line [A, ""] loses
					// its trailing empty run, and [B] starts the next line.
					RemoveAtIndexWhenEmpty(currentLine, 0);
					RemoveAtIndexWhenEmpty(currentLine, currentLine.Count - 1);
					lines.Add(currentLine);

					currentLine = new List<ITextBoxRunModel>
					{
						new TextBoxRunModel
						{
							TextValue = strings[i],
							BaselineAlignment = inline.BaselineAlignment
						}
					};
				}
			}

			// currentLine is empty only when the model has no inlines, so such a model yields no
			// lines.
			if (currentLine.Count <= 0)
			{
				return lines;
			}

			// Only a leading empty run is removed from the final line; a trailing one stays.
			if (currentLine.Count > 1 && currentLine[0].TextValue.Equals(string.Empty))
			{
				currentLine.RemoveAt(0);
			}

			lines.Add(currentLine);

			return lines;
		}

		public IList<ITextPart> SplitToTextParts(IList<ITextBoxRunModel> textBoxRuns)
		{
			var textParts = new List<ITextPart>();

			foreach (var textBoxRun in textBoxRuns)
			{
				var items = SplitSingleInline(textBoxRun);

				textParts.AddRange(items);
			}

			// Positions span the whole line, not each run; a single part keeps the position it was
			// created with.
			if (textParts.Count > 1)
			{
				textParts.ForEach(p => p.Position = TextPositions.Middle);

				textParts[0].Position = TextPositions.First;
				textParts[textParts.Count - 1].Position = TextPositions.Last;
			}

			return textParts;
		}

		private IEnumerable<ITextPart> SplitSingleInline(ITextBoxRunModel inline)
		{
			var textParts = new List<ITextPart>();

			var defaultType = DetermineTextType(inline.BaselineAlignment);
			var previousType = defaultType;

			using (var enumerator = inline.TextValue.GetEnumerator())
			{
				// An empty run still yields one empty part, so it is measured and takes up line
				// height.
				if (!enumerator.MoveNext())
				{
					textParts.Add(new TextPart(defaultType, string.Empty));
					return textParts;
				}

				do
				{
					var current = enumerator.Current;
					var currentType = _determineSymbolService.IsSymbol(current) ? defaultType | TextTypes.Symbol : defaultType;

					if (textParts.Count == 0 || currentType != previousType)
					{
						previousType = currentType;

						// New parts go to the front, and characters are appended to textParts[0],
						// the newest part. If # is a symbol, "ab#" builds [#, ab] and the Reverse
						// below turns it into [ab, #].
						textParts.Insert(0, new TextPart(currentType, current));
					}
					else
					{
						textParts[0].Add(current);
					}
				} while (enumerator.MoveNext());
			}

			textParts.Reverse();

			return textParts;
		}

		/// <summary>
		/// Any alignment other than Subscript or Superscript maps to Normal.
		/// </summary>
		private static TextTypes DetermineTextType(Norbeza.Core.Components.Enums.BaselineAlignment baselineAlignment)
		{
			switch (baselineAlignment)
			{
				case Norbeza.Core.Components.Enums.BaselineAlignment.Subscript:
					return TextTypes.Subscript;
				case Norbeza.Core.Components.Enums.BaselineAlignment.Superscript:
					return TextTypes.Superscript;
				default:
					return TextTypes.Normal;
			}
		}
	}
}
