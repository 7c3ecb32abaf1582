/*
 * Imports an RTF marking sequence and returns its text as a single sequence with one part per
 * paragraph of the first section. Non-ASCII characters are first escaped, so the RTF importer
 * receives plain ASCII. Private-use characters are then shifted into other code ranges, and a
 * font-size factor is taken from the first paragraph that has inlines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Ralsalor.Core;
using Ralsalor.Core.DataImport;
using Telerik.Windows.Documents.Flow.FormatProviders.Rtf;
using Telerik.Windows.Documents.Flow.Model;

namespace Ralsalor.Printing.TSeriesDevices.DataImport
{
	public class WinsignRtfParser : IWinsignRtfParser
	{
		public WinsignParsedData Parse(string sequence)
		{
			sequence = SanitizeSequence(sequence);
			var document = new RtfFormatProvider().Import(sequence);

			var outputList = new List<string>();
			var maxFontSize = (decimal) -1;
            foreach (var block in document.Sections[0].Blocks)
            {
				// A block that is not a paragraph leaves this null and is skipped.
				var paragraph = block as Paragraph;
				if (paragraph == null)
				{
					continue;
				}
				maxFontSize = GetFontSize(paragraph, maxFontSize);

				var textParts = paragraph
                    .Inlines
                    .OfType<Run>()
                    .Select(x => x.Text)
                    .ToList();

				// All runs of a paragraph are joined into one string; inline items that are not
				// runs are dropped.
				var chunk = string.Join(string.Empty, textParts).ToCharArray();
				//Replace extended symbols with plain symbols and 'extended symbols within character palate'
                for (int i = 0; i < chunk.Length; ++i)
                {
                    // A character moved by this step lands at U+E400 or above, so the next check
                    // never shifts it a second time.
                    if (chunk[i] >= '\uE042' && chunk[i] <= '\uF8FF')
                    {
                        chunk[i] = (char)(chunk[i] + 958);
                    }
                    if (chunk[i] >= '\uE000' && chunk[i] < '\uE042')
                    {
                        chunk[i] = (char)(chunk[i] + 176);
                    }
                }
				var converted = new string(chunk);

                outputList.Add(converted);
            }
            
			return new WinsignParsedData(new List<WinsignSequenceParts> { new WinsignSequenceParts(outputList) }, maxFontSize);
		}

		private static decimal GetFontSize(Paragraph paragraph, decimal maxFontSize)
		{
			decimal result = maxFontSize;
			if (paragraph.Inlines.Count <= 0)
			{
				return result;
			}

			var run = paragraph.Inlines[0] as Run;
			// Once a paragraph has set the factor, later paragraphs keep it.
			if (result != -1)
			{
				return result;
			}

			var currentRunFontSize = run.FontSize;
			var defaultFontSize = ((double?) run.Properties.FontSize.PropertyDefinition.GetDefaultValueAsObject()).GetValueOrDefault(-1d);
			// The factor is the first run's size over the property's default, so 20 over 10 gives
			// 2; an exact ratio of 1 is reported as 1.3.
			result = (decimal) (currentRunFontSize / defaultFontSize);
			if (result == 1m)
			{
				result = 1.3m;
			}

			return result;
		}

		private static string SanitizeSequence(string sequence)
		{
			var sb = new StringBuilder();
			foreach (char c in sequence)
			{
				if (c <= 0x7f)
					sb.Append(c);
				else
					sb.Append("\\u" + Convert.ToUInt32(c) + "?");
			}
			return sb.ToString();
		}
	}
}
