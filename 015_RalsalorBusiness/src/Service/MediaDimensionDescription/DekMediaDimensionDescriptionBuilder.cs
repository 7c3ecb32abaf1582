/*
 * Builds an IDek description by parsing Code instead of the numeric sizes. Under a comma-decimal
 * culture "12.5x30" becomes "30x12,5", and a Code the pattern rejects yields an empty string.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Business.Service.MediaDimensionDescription
{
	public class DekMediaDimensionDescriptionBuilder : IMediaDimensionDescriptionBuilder
	{
		/// <summary>
		/// Read once per instance from the current culture, not from the UI culture passed to
		/// string.Format in Build.
		/// </summary>
		private readonly string decimalSymbol = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;

		/// <summary>
		/// Each side is an integer with at most one decimal digit.
		/// </summary>
		private static readonly Regex RegEx = new Regex(@"^(?<width>\d+(?:\.\d)?)x(?<height>\d+(?:\.\d)?)$", RegexOptions.Compiled);

		public bool IsSupported(IMediaDimension dimension)
		{
			return dimension is IDekMediaDimension;
		}

		public string Build(IMediaDimension dimension)
		{
			var match = RegEx.Match(dimension.Code);
			if (!match.Success)
				return string.Empty;
			
			var width = match.Groups["width"].Value.Replace(".", decimalSymbol);
			var height = match.Groups["height"].Value;
			return string.Format(CultureInfo.CurrentUICulture, "{0}x{1}", height, width);
		}

	}
}
