/*
 * Styles a grid frame line can take, with Undefined set apart as -1.
 */
namespace Ralsalor.Printing.GridReliant.Navigator
{
    public enum FrameLine
    {
        None = 0,
        Solid = 1,
        Dotted = 2,
        Undefined = -1
    }
}
