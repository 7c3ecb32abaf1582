using System.Collections.Generic;
using System.Collections.ObjectModel;
using Ralsalor.Core;
using Ralsalor.Core.Factories;
using Ralsalor.Core.ViewModels;
using Ralsalor.Printing.Properties;
using Ralsalor.Printing.GridReliant.Factories;

namespace Ralsalor.Printing.Spooling.Factories;

/// <summary>
/// Builds the editor ribbon tab for the laser and card printers. CreateFor takes the grid-reliant
/// groups from the base factory and appends two groups, the single-marker margin-dimensions-and-cut
/// group and then the content-inversion group. It wraps them all in one EditorRibbonTabViewModel
/// titled from resources and returns it as a one-item list.
/// </summary>
public class SpoolerPrinterEditorRibbonTabFactory : GridReliantEditorRibbonTabFactory
{
    /// <summary>
    /// Kept for CreateFor's margin-and-cut group; the same instance is also passed to the base
    /// constructor.
    /// </summary>
    private readonly ITemplateLayoutCutGroupFactory _templateLayoutCutGroupFactory;
    public SpoolerPrinterEditorRibbonTabFactory(IMarkerFontGroupFactory markerFontGroupFactory,
        IMarkersElementsGroupFactory markersElementsGroupFactory, IMarkerFormatGroupFactory formatGroupFactory,
        ITemplateLayoutCutGroupFactory templateLayoutCutGroupFactory, IMarkerFrameGroupFactory markerFrameGroupFactory) : 
        base(markerFontGroupFactory, markersElementsGroupFactory, formatGroupFactory, templateLayoutCutGroupFactory, markerFrameGroupFactory)
    {
        _templateLayoutCutGroupFactory = templateLayoutCutGroupFactory;
    }

    public override IList<IRibbonTabViewModel> CreateFor(int printerId)
    {
        var groups = base.CreateGridReliantGroups(printerId);
        var contentInversionGroup = CreateContentInversionGroup();

        // Added after the base groups and before the inversion group, which fixes their order in
        // the array passed to the tab.
        var marginDimensionsGroup = _templateLayoutCutGroupFactory.CreateSingleMarkerMarginDimensionsAndCutGroup();
        groups.Add(marginDimensionsGroup);
        groups.Add(contentInversionGroup);

        var result = new EditorRibbonTabViewModel(printerId, Resources.EditorRibbonTab, groups.ToArray());

        return new List<IRibbonTabViewModel>() { result };
    }

    /// <summary>
    /// A new collection is built on every read, so changes to the returned collection are not kept.
    /// </summary>
    public override ICollection<int> SupportedPrinterIds => new Collection<int>
    {
        PrintersCodes.Laser,
        PrintersCodes.Card
    };
}
