/*
 * Carries one image's pixel data and print options. Width, height, the byte array and the
 * colour-preservation flag are fixed at construction, while the source, the auto-size flag and the
 * black sampling level can be changed later through their setters. The array is kept as passed, so
 * later changes the caller makes to it show through ImageData.
 */
namespace Ralsalor.Printing.GridReliant.Navigator
{
	public class ImageDescription
	{
		private int blackSamplingLevel;
		private string imageSource;
		private bool autoSize;
		private readonly bool preserveColor;
		private readonly int imageWidth;
		private readonly int imageHeight;
		private readonly byte[] imageData;

		public ImageDescription(int imageWidth, int imageHeight, byte[] imageData, bool preserveColor, bool autoSize, string imageSource, int blackSamplingLevel)
		{
			this.imageWidth = imageWidth;
			this.imageHeight = imageHeight;
			this.imageData = imageData;
			this.preserveColor = preserveColor;
			AutoSize = autoSize;
			ImageSource = imageSource;
			BlackSamplingLevel = blackSamplingLevel;
		}

		public int BlackSamplingLevel
		{
			get => blackSamplingLevel;
			set => blackSamplingLevel = value;
		}

		public string ImageSource
		{
			get => imageSource;
			set => imageSource = value;
		}

		public bool AutoSize
		{
			get => autoSize;
			set => autoSize = value;
		}

		public bool PreserveColor => preserveColor;

		public int ImageWidth => imageWidth;

		public int ImageHeight => imageHeight;

		public byte[] ImageData => imageData;
	}
}
