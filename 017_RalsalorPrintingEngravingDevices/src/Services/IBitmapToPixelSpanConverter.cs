/*
 * Turns a Bitmap into a list of IBlackPixelSpanList entries describing its black pixels.
 */
using System.Collections.Generic;
using System.Drawing;

using Ralsalor.Printing.EngravingDevices.Model;

namespace Ralsalor.Printing.EngravingDevices.Services
{
    public interface IBitmapToPixelSpanConverter
    {
        IList<IBlackPixelSpanList> Convert(Bitmap bitmap);
    }
}
