using Ralsalor.Core.Models;

namespace Ralsalor.Core.MarkerComponents
{
    /// <summary>
    /// Picture component; ImageData holds the encoded image bytes.
    /// </summary>
    public interface IImageSettings : IGridComponentSettings
    {
        byte[] ImageData { get; set; }

        /// <summary>
        /// Gets or sets image width in flexible mode, 0 to use image width, 1 to 659 for custom width
        /// </summary>
        int ImageWidth { get; set; }

        /// <summary>
        /// Gets or sets image  height in flexible mode, 0 to use image height, 1 to 659 for custom height
        /// </summary>
        int ImageHeight { get; set; }

        /// <summary>
        /// When false, the image is presumably reduced for monochrome printing; when true colours
        /// are kept.
        /// </summary>
        bool PreserveColor { get; set; }

        /// <summary>
        /// Kopiuje ustawienia do innego obiektu
        /// </summary>
        /// <param name="target">Obiekt docelowy</param>
        void CopySettingsTo(IImageSettings target);
    }
}
