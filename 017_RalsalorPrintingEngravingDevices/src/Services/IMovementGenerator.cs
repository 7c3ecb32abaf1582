/*
 * Turns a bitmap and GCodeOptions into movements grouped as a list of lists.
 */
using System.Collections.Generic;
using System.Drawing;

using Ralsalor.Printing.EngravingDevices.Model;

namespace Ralsalor.Printing.EngravingDevices.Services
{
    public interface IMovementGenerator
    {
        IList<IList<IMovement>> Generate(Bitmap bitmap, GCodeOptions options);
    }
}
