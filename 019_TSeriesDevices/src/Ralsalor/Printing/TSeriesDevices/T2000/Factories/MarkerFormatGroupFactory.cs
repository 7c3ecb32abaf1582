/*
 * Builds the font and formatting ribbon groups for the T2000, using the base factory's group
 * construction and feeding it the T2000 font sizes through FontSizeLabels. The explicit interface
 * methods forward to the inherited ones, and IsSupported lets a caller pick this factory by
 * printer code.
 */
using Ralsalor.Printing.TSeriesDevices.Factories;
using Ralsalor.Business.Service;
using Ralsalor.Core;
using Ralsalor.Core.ViewModels;
using Prism.Events;


namespace Ralsalor.Printing.TSeriesDevices.T2000.Factories
{
    public class MarkerFormatGroupFactory : MarkerFormatGroupFactoryBase, IMarkerFormatGroupFactory
    {
        #region Fields

        /// <summary>
        /// Set once in the constructor and returned unchanged by every FontSizeLabels call.
        /// </summary>
        private readonly decimal[] _fontSizeLabels;

        #endregion

        #region Constructors

        public MarkerFormatGroupFactory(IMarkerFontGroupService markerFontGroupService, IEventAggregator eventAggregator,
            IMarkerFormattingGroupService markerFormattingGroupService) :
            base(markerFontGroupService, eventAggregator, markerFormattingGroupService)
        {
            // Allowed font sizes for the font group; keep them equal to the sizes in
            // T2000RalsalorValidationService, or imported markers could be judged against sizes
            // the font group does not offer.
            _fontSizeLabels = new[] { 1.3M, 2M, 2.6M, 3M, 4M, 6M};
        }

        #endregion

        #region Methods

        protected override decimal[] FontSizeLabels => _fontSizeLabels;

        /// <summary>
        /// Only the T2000 code returns true; every other id leaves the choice to another factory.
        /// </summary>
        public bool IsSupported(int printerId)
        {
            return printerId == PrintersCodes.T2000;
        }

        RibbonGroupViewModel IMarkerFormatGroupFactory.CreateMarkerFontGroup()
        {
            return CreateMarkerFontGroup();
        }

        RibbonGroupViewModel IMarkerFormatGroupFactory.CreateMarkerFormattingGroup()
        {
            return CreateMarkerFormattingGroup();
        }

        #endregion
    }
}
