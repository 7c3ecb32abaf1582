namespace Norbeza.Core.Components.Extensions
{
    /// <summary>
    /// Icons of the icon store; each name is the file name of its image.
    /// </summary>
    public enum IconStoreIcons
    {
        Anchored,
        ArrangeHorizontal16,
        ArrangeVertical16,
        BevelCutSmallIcon,
        Centered,
        Chart2,
        Continous,
        EditRibbonCenter16Ico,
        EditRibbonCenterLines16,
        EditRibbonLeft16Ico,
        Flashing,
        MarkerTextLineEdtiOperation,
        NoFrame,
        PageBreakPreview16,
        RibbonAlignmentLeft,
        RibbonFontSize,
        RibbonFontSpacing,
        RibbonFontWidth,
        RibbonOrientation,
        TextLinesDelete16Ico,
        TextLinesInsertAbove16Ico,
        TextLinesInsertBelow16Ico,
        TextLinesInsertLeft16Ico,
        TextLinesMoveDown16Ico,
        TextLinesMoveUp16Ico
    }
}
