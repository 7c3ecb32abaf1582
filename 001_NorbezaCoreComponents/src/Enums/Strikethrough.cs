/*
 * Strikethrough on or off; Off is 0 and On is 1.
 */
namespace Norbeza.Core.Components.Enums
{
    public enum Strikethrough
    {
        Off = 0,
        On = 1
    }
}
