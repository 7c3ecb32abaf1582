/*
 * Builds the single editor ribbon tab for the MK10 and MK10 DH printer codes. The grid-reliant
 * groups from the base come first, then the single-marker margin, dimensions and cut group from
 * the layout cut factory, then the content inversion group, in that order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Ralsalor.Core;
using Ralsalor.Core.Factories;
using Ralsalor.Core.ViewModels;
using Ralsalor.Printing.GridReliant.Factories;
using Ralsalor.Printing.MkSeriesDevices.Properties;

namespace Ralsalor.Printing.MkSeriesDevices.Factories
{
    /// <summary>
    /// The editor ribbon tab of the MK printers: the grid editor's groups, then the margin,
    /// dimensions and cut group of a single marker and the content inversion group.
    /// </summary>
    public class MkSeriesEditorRibbonTabFactory : GridReliantEditorRibbonTabFactory
    {
        /// <summary>
        /// Also handed to the base constructor, and kept here so CreateFor can add the
        /// single-marker group.
        /// </summary>
        private readonly ITemplateLayoutCutGroupFactory _templateLayoutCutGroupFactory;

        public MkSeriesEditorRibbonTabFactory(IMarkerFontGroupFactory markerFontGroupFactory, IMarkersElementsGroupFactory markersElementsGroupFactory,
            IMarkerFormatGroupFactory formatGroupFactory, ITemplateLayoutCutGroupFactory templateLayoutCutGroupFactory, IMarkerFrameGroupFactory markerFrameGroupFactory)
            : base(markerFontGroupFactory, markersElementsGroupFactory, formatGroupFactory, templateLayoutCutGroupFactory, markerFrameGroupFactory)
        {
            _templateLayoutCutGroupFactory = templateLayoutCutGroupFactory;
        }

        /// <summary>
        /// printerId is not checked against SupportedPrinterIds here; it only goes into the groups
        /// and the tab.
        /// </summary>
        public override IList<IRibbonTabViewModel> CreateFor(int printerId)
        {
            var ribbonGroups = CreateGridReliantGroups(printerId);
            ribbonGroups.Add(_templateLayoutCutGroupFactory.CreateSingleMarkerMarginDimensionsAndCutGroup());
            ribbonGroups.Add(CreateContentInversionGroup());
            return new List<IRibbonTabViewModel> { new EditorRibbonTabViewModel(printerId, Resources.EditorRibbonTab, ribbonGroups.ToArray()) };
        }

        /// <summary>
        /// A new collection is built on each read, so adding to the returned one changes nothing
        /// later.
        /// </summary>
        public override ICollection<int> SupportedPrinterIds => new Collection<int> { PrintersCodes.Mk10, PrintersCodes.Mk10Dh };
    }
}
