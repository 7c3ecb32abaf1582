/*
 * Stored cut choice, numbered 0 to 4, from none to dashed line.
 */
namespace Norbeza.Core.Components.Enums
{
    public enum CutOption
    {
        None = 0,
        SolidLine = 1,
        Cut = 2,
        Perforate = 3,
        DashedLine = 4
    }
}
