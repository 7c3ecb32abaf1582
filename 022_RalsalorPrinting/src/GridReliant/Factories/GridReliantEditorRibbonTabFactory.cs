/*
 * Base for printer-specific editor ribbon tab factories that share the same grid-based groups.
 * Subclasses implement CreateFor and SupportedPrinterIds, and assemble their tabs by calling
 * CreateGridReliantGroups and, where they want it, CreateContentInversionGroup. These helpers draw
 * on the five injected group factories. Only the marker elements group receives the printer id;
 * every other group is requested without it.
 */
using System.Collections.Generic;
using Ralsalor.Core.Factories;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Printing.GridReliant.Factories
{
    public abstract class GridReliantEditorRibbonTabFactory : IEditorRibbonTabFactory
    {
        private readonly IMarkersElementsGroupFactory _markersElementsGroupFactory;
        private readonly IMarkerFontGroupFactory _markerFontGroupFactory;
        private readonly IMarkerFormatGroupFactory _markerFormatGroupFactory;
        private readonly ITemplateLayoutCutGroupFactory _templateLayoutCutGroupFactory;
        private readonly IMarkerFrameGroupFactory _markerFrameGroupFactory;

        protected GridReliantEditorRibbonTabFactory(IMarkerFontGroupFactory markerFontGroupFactory,
            IMarkersElementsGroupFactory markersElementsGroupFactory,
            IMarkerFormatGroupFactory formatGroupFactory,
            ITemplateLayoutCutGroupFactory templateLayoutCutGroupFactory,
            IMarkerFrameGroupFactory markerFrameGroupFactory)
        {
            _markerFontGroupFactory = markerFontGroupFactory;
            _markersElementsGroupFactory = markersElementsGroupFactory;
            _markerFormatGroupFactory = formatGroupFactory;
            _templateLayoutCutGroupFactory = templateLayoutCutGroupFactory;
            _markerFrameGroupFactory = markerFrameGroupFactory;
        }

        /// <summary>
        /// Groups are created in one order but returned in another: the alignment and frame groups
        /// come before the template layout and marker length groups. The list order, not the
        /// creation order, is the order callers get.
        /// </summary>
        protected internal List<RibbonGroupViewModel> CreateGridReliantGroups(int printerId)
        {
            var markerSetManagementGroup = _markersElementsGroupFactory.CreateMarkerSetManagementGroup(5, 5);
            // Only this group depends on the printer; all other groups are requested the same way
            // for every printer id.
            var markerElementsGroup = _markersElementsGroupFactory.CreateMarkerElementsGroupFor(printerId);
            var markerFontGroup = _markerFontGroupFactory.CreateMarkerFontGroup();
            var templateLayoutGroup = _templateLayoutCutGroupFactory.CreateTemplateAndLayoutGroup();
            var markerLengthGroup = _templateLayoutCutGroupFactory.CreateMarkerLengthGroup();
            var alignmentGroup = _markerFormatGroupFactory.CreateMarkerAlignmentGroup();
            var frameGroup = _markerFrameGroupFactory.CreateMarkerFrameGroup();

            return new List<RibbonGroupViewModel>()
            {
                markerSetManagementGroup,
                markerElementsGroup,
                markerFontGroup,
                alignmentGroup,
                frameGroup,
                templateLayoutGroup,
                markerLengthGroup
            };
        }

        /// <summary>
        /// Kept apart from the grid groups so each subclass chooses whether and where to add
        /// content inversion.
        /// </summary>
        protected internal RibbonGroupViewModel CreateContentInversionGroup()
        {
            return _markersElementsGroupFactory.CreateContentInversionGroup();
        }

        public abstract IList<IRibbonTabViewModel> CreateFor(int printerId);

        public abstract ICollection<int> SupportedPrinterIds { get; }
    }
}
