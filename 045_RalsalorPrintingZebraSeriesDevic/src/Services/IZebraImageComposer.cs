/*
 * Declares one operation that converts a System.Drawing Image into a byte array.
 */
using System.Drawing;

namespace Ralsalor.Printing.ZebraSeriesDevices.Services
{
    public interface IZebraImageComposer
    {
        byte[] CryptImage(Image image);
    }
}
