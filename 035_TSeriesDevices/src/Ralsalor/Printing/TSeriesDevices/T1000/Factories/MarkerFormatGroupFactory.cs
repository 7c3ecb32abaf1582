/*
 * Supplies the font size choices for the T800 and T1000 printer models on top of a shared format
 * group factory base. It also reports which printer ids it serves. The base class receives the
 * injected services and the event aggregator, and gets the sizes through the overridden
 * FontSizeLabels property.
 */
using Prism.Events;
using Ralsalor.Business.Service;
using Ralsalor.Core;
using Ralsalor.Core.ViewModels;
using Ralsalor.Printing.TSeriesDevices.Factories;

namespace Ralsalor.Printing.TSeriesDevices.T1000.Factories
{
    /// <summary>
    /// The font and formatting ribbon groups of the T800/T1000 models.
    /// </summary>
    public class MarkerFormatGroupFactory : MarkerFormatGroupFactoryBase, IMarkerFormatGroupFactory
    {
        /// <summary>
        /// The same sizes as T1000RalsalorValidationService accepts.
        /// </summary>
        private readonly decimal[] _fontSizeLabels = { 1.3M, 2M, 3M, 6M };

        /// <summary>
        /// Adds no state of its own; both services and the aggregator are passed on to the base
        /// constructor.
        /// </summary>
        public MarkerFormatGroupFactory(IMarkerFontGroupService markerFontGroupService, IEventAggregator eventAggregator,
            IMarkerFormattingGroupService markerFormattingGroupService) :
            base(markerFontGroupService, eventAggregator, markerFormattingGroupService)
        {
        }

        protected override decimal[] FontSizeLabels => _fontSizeLabels;

        public bool IsSupported(int printerId)
        {
            // Matches just these two printer codes; any other id returns false.
            return printerId == PrintersCodes.T800 || printerId == PrintersCodes.T1000;
        }
    }
}
