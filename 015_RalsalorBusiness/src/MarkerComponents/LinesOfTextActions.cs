namespace Ralsalor.Business.MarkerComponents {
    /// <summary>
    /// Simple enum of avaibled actions with position of text line.
    /// </summary>
    public enum LinesOfTextActions
    {
        /// Data are added above
        AddTop,
        /// Data are added in the middle
        AddMiddle,
        /// Data are added below
        AddBottom,
        /// Data in select place are removed
        RemoveTop,
        /// Data in center of text are removed
        RemoveMiddle,
        /// Data in bottom text of text are removed
        RemoveBottom
    }
}
