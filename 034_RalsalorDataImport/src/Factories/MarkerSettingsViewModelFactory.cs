/*
 * Builds marker settings view models and the typed settings values they edit. The single injected
 * event aggregator is passed into every object created here, so all of them share it. Each
 * settings value is built with an object initializer, so its string Value is assigned only after
 * its constructor has run with the aggregator and any resource manager or options.
 */
using System.Collections.Generic;
using System.Resources;
using Prism.Events;
using Ralsalor.Core.DataImport;
using Ralsalor.Common.Models;
using Ralsalor.DataImport.ViewModels.Steps;

namespace Ralsalor.DataImport.Factories
{
    public class MarkerSettingsViewModelFactory : IMarkerSettingsViewModelFactory
    {
        private readonly IEventAggregator _eventAggregator;

        public MarkerSettingsViewModelFactory(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        public IMarkerSettingsViewModel CreateFor(string heading, string description, ISettingsValue value)
        {
            return new MarkerSettingsViewModel(_eventAggregator, heading, description, value);
        }

        /// <summary>
        /// Unlike CreateFor, this builds the grid variant, which also receives the cell dimension
        /// and whether the cell is a barcode cell.
        /// </summary>
        public IGridMarkerSettingsViewModel CreateWithGridFor(string heading, string description, ISettingsValue value, ICellDimension dimension, bool isBarcodeCell)
        {
            return new GridMarkerSettingsViewModel(_eventAggregator, heading, description, value, dimension, isBarcodeCell);
        }

        public ISettingsValue CreateTextSettingsValue(string value)
        {
            return new TextSettingsValue(_eventAggregator) { Value = value };
        }

        /// <summary>
        /// T is only constrained to struct. The resource manager goes to the value alongside the
        /// aggregator, and the raw string is then set as Value.
        /// </summary>
        public ISettingsValue CreateEnumSettingsValue<T>(string value, ResourceManager resourceManager) where T : struct
        {
            return new EnumSettingsValue<T>(_eventAggregator, resourceManager) { Value = value };
        }

        public ISettingsValue CreateOrientationSettingsValue(string value, ResourceManager resourceManager)
        {
            return new OrientationSettingsValue(_eventAggregator, resourceManager) { Value = value };
        }

        public ISettingsValue CreateFontWidthSettingsValue(string value, ResourceManager resourceManager)
        {
            return new FontWidthSettingsValue(_eventAggregator, resourceManager) { Value = value };
        }

        /// <summary>
        /// The options dictionary is handed to the combo value as given, and the current selection
        /// is then set as Value.
        /// </summary>
        public ISettingsValue CreateComboSettingsValue(string value, IDictionary<string, string> options)
        {
            return
                new ComboSettingsValue(_eventAggregator, options)
                {
                    Value = value
                };
        }
    }
}
