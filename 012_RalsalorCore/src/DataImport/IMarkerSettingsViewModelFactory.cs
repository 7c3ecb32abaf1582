/*
 * Creates marker setting view models, with or without grid cell geometry, and the setting values
 * they hold: text, enum, combo, orientation and font width.
 */
using System.Collections.Generic;
using System.Resources;
using Ralsalor.Common.Models;

namespace Ralsalor.Core.DataImport
{
    public interface IMarkerSettingsViewModelFactory
    {
        IMarkerSettingsViewModel CreateFor(string heading, string description, ISettingsValue value);
        IGridMarkerSettingsViewModel CreateWithGridFor(string heading, string description, ISettingsValue value, ICellDimension dimension, bool isBarcodeCell);

        ISettingsValue CreateTextSettingsValue(string value);
        /// <summary>
        /// T is constrained only to struct, and a resource manager is passed alongside the value.
        /// </summary>
        ISettingsValue CreateEnumSettingsValue<T>(string value, ResourceManager resourceManager) where T : struct;
        ISettingsValue CreateComboSettingsValue(string value, IDictionary<string, string> options);
        ISettingsValue CreateOrientationSettingsValue(string value, ResourceManager resourceManager);
        ISettingsValue CreateFontWidthSettingsValue(string value, ResourceManager resourceManager);
    }
}
