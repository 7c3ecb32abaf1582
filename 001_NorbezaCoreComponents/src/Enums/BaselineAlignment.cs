namespace Norbeza.Core.Components.Enums
{
    /// <summary>
    /// Vertical placement of a text run relative to the line.
    /// </summary>
    public enum BaselineAlignment
    {
        Top = 0,
        Center = 1,
        Bottom = 2,
        Baseline = 3,
        TextTop = 4,
        TextBottom = 5,
        Subscript = 6,
        Superscript = 7,
        // The name Ralsalor.DataImport (sequence parts read from sign-editor files) gives Bottom.
        AlignAtBottom = Bottom,
        // The names Ralsalor.NavigatorPane (sequence parts, inversion) gives the plain baseline.
        Normal = Baseline,
        None = Baseline,
        SuperOrSub = Baseline
    }
}
