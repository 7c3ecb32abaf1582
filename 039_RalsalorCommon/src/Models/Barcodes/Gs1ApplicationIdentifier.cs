/*
 * Holds one application identifier definition: its value string, minimum and maximum lengths, a
 * predefined-length flag and a data type. HasFixedLength is true when both lengths match, for
 * example 14 and 14.
 */
namespace Ralsalor.Common.Models.Barcodes
{
	class Gs1ApplicationIdentifier
	{
		public Gs1ApplicationIdentifier(string value, int minimumLength, int maximumLength, bool hasPredefinedLength, Gs1DataType dataType)
		{
			Value = value;
			MinimumLength = minimumLength;
			MaximumLength = maximumLength;
			HasPredefinedLength = hasPredefinedLength;
			DataType = dataType;
		}

		public string Value { get; }
		public int MinimumLength { get; }
		public int MaximumLength { get; }
		public bool HasFixedLength
		{
			get { return MinimumLength == MaximumLength; }
		}

		public bool HasPredefinedLength { get; }
		public Gs1DataType DataType { get; }
	}
}
