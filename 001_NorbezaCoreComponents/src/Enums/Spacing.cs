namespace Norbeza.Core.Components.Enums
{
    /// <summary>
    /// Character spacing for text.
    /// </summary>
    public enum Spacing
    {
        Standard = 0,
        Narrow = 1,
        Wide = 2,
        // T-series (tube printer) values, used by Ralsalor.Printers.TSeries.
        Normal = 3,
        Condensed = 4,
        Slim = 5
    }
}
