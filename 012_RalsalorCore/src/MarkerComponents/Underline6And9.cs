namespace Ralsalor.Core.MarkerComponents
{
    /// <summary>
    /// Off is 0, the default value.
    /// </summary>
    public enum Underline6And9
    {
        Off = 0,
        On = 1
    }
}
