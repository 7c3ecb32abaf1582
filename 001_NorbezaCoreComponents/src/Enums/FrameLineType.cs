namespace Norbeza.Core.Components.Enums
{
    /// <summary>
    /// Cell side border style, with either no line or a solid line.
    /// </summary>
    public enum FrameLineType
    {
        None = 0,
        Solid = 1,
        // The names Ralsalor.Business (GridComponentSettingsCellFeaturesRepairer) reads.
        NotFrameLine = None,
        Straight = Solid,
        // The names Ralsalor.NavigatorPane (frame commands) reads.
        OneLine = Solid,
        InsideOutside = Solid
    }
}
