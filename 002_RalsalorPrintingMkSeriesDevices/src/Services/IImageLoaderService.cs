/*
 * Loads an image from a file within a maximum width and height for an orientation, returning the
 * image bytes as the key and its size as the value.
 */
using System.Collections.Generic;
using System.Drawing;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public interface IImageLoaderService
    {
        KeyValuePair<byte[], Size> LoadImageFromFile(
            int maxWidth, 
            int maxHeight, 
            Orientation orientation);
    }
}
