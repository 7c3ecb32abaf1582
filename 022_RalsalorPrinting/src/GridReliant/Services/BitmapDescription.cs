/*
 * Pairs a Bitmap with the source string it was described from; the constructor sets both, and both
 * stay writable afterwards.
 */
namespace Ralsalor.Printing.GridReliant.Services
{
    using System.Drawing;

    public class BitmapDescription
    {
        private string imageSource;
        private Bitmap image;

        public BitmapDescription(Bitmap image, string imageSource)
        {
            this.Image = image;
            this.ImageSource = imageSource;
        }

        public string ImageSource
        {
            get { return this.imageSource; }
            set { this.imageSource = value; }
        }

        public Bitmap Image
        {
            get { return this.image; }
            set { this.image = value; }
        }
    }
}
