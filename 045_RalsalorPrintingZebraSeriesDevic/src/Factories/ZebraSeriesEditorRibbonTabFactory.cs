using System.Collections.Generic;
using System.Collections.ObjectModel;
using Ralsalor.Core;
using Ralsalor.Core.Factories;
using Ralsalor.Core.ViewModels;
using Ralsalor.Printing.GridReliant.Factories;
using Ralsalor.Printing.ZebraSeriesDevices.Properties;

namespace Ralsalor.Printing.ZebraSeriesDevices.Factories
{
    /// <summary>
    /// Zebra series editor ribbon tab factory.
    /// </summary>
    public class ZebraSeriesEditorRibbonTabFactory : GridReliantEditorRibbonTabFactory
    {
        #region Member variables

        /// <summary>
        /// Kept separately because this factory asks it for the single marker margin, dimensions
        /// and cut group, which the base class groups do not include.
        /// </summary>
        private readonly ITemplateLayoutCutGroupFactory _templateLayoutCutGroupFactory;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new instance of the <see cref="T:Ralsalor.Printing.ZebraSeriesDevices.Factories.ZebraSeriesEditorRibbonTabFactory"/> class.
        /// </summary>
        /// <param name="markerFontGroupFactory">Marker font group factory</param>
        /// <param name="markersElementsGroupFactory">Markers elements group factory</param>
        /// <param name="formatGroupFactory">Format group factory</param>
        /// <param name="templateLayoutCutGroupFactory">Template layout cut group factory</param>
        /// <param name="markerFrameGroupFactory">Marker frame group factory</param>
        public ZebraSeriesEditorRibbonTabFactory(IMarkerFontGroupFactory markerFontGroupFactory, IMarkersElementsGroupFactory markersElementsGroupFactory, IMarkerFormatGroupFactory formatGroupFactory, ITemplateLayoutCutGroupFactory templateLayoutCutGroupFactory, IMarkerFrameGroupFactory markerFrameGroupFactory)
            : base(markerFontGroupFactory, markersElementsGroupFactory, formatGroupFactory, templateLayoutCutGroupFactory, markerFrameGroupFactory)
        {
            // Store the template layout cut group factory.
            _templateLayoutCutGroupFactory = templateLayoutCutGroupFactory;
        }

        #endregion

        #region IRibbonTabFactory implementation

        /// <summary>
        /// Creates a new instance of the <see cref="T:Ralsalor.Core.ViewModels.EditorRibbonTabViewModel"/> class.
        /// </summary>
        /// <returns>The editor ribbon tab view model.</returns>
        /// <param name="printerId">When editor ribbon tab factory supports multiple printer types.</param>
        public override IList<IRibbonTabViewModel> CreateFor(int printerId)
        {
            // The grid reliant groups come first; the layout and cut group and then the content
            // inversion group are added after them, which sets their order on the tab.
            List<RibbonGroupViewModel> ribbonGroups = CreateGridReliantGroups(printerId);
            RibbonGroupViewModel contentInversionGroup = CreateContentInversionGroup();
            RibbonGroupViewModel layoutGroup = _templateLayoutCutGroupFactory.CreateSingleMarkerMarginDimensionsAndCutGroup();
            ribbonGroups.Add(layoutGroup);
            ribbonGroups.Add(contentInversionGroup);
            // A single editor tab is built for the given printer id and returned as the only entry
            // of the list.
            EditorRibbonTabViewModel editorRibbonTab = new EditorRibbonTabViewModel(printerId, Resources.EditorRibbonTab, ribbonGroups.ToArray());
            return new List<IRibbonTabViewModel>() { editorRibbonTab };
        }

        /// <summary>
        /// Gets SupportedPrinterIds.
        /// </summary>
        public override ICollection<int> SupportedPrinterIds
        {
            get
            {
                // A new collection is returned on each call, so callers that change it do not
                // affect this factory.
                return new Collection<int>()
                    {
                        PrintersCodes.Zebra
                    };
            }
        }

        #endregion
    }
}
