/*
 * A list of black pixel spans that also reports whether it is reversed.
 */
using System.Collections.Generic;

namespace Ralsalor.Printing.EngravingDevices.Model;
public interface IBlackPixelSpanList: IList<BlackPixelSpan>
{
    bool IsReversed { get; }
}
