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
        RemoveBottom,
        // Line counts changed by Ralsalor.NavigatorPane (one to three text lines).
        OneToTwoLines,
        TwoToThreeLines,
        AddLine,
        TwoToOneLine,
        ThreeToTwoLines,
        RemoveLine,
        // Line actions the T-series ribbon (Ralsalor.Printing.TSeriesDevices) offers.
        InsertLeft,
        InsertAbove,
        InsertBelow,
        Delete,
        MoveUp,
        MoveDown
    }
}
