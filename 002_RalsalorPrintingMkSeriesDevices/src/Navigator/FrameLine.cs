/*
 * Frame line styles used in cell border matrices; Undefined is -1.
 */
namespace Ralsalor.Printing.MkSeriesDevices.Navigator
{
    public enum FrameLine
    {
        None,

        Solid,

        Dotted,

        Undefined = -1
    }
}
