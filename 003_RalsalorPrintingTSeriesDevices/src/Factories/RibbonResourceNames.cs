/*
 * Image names of this module's ribbon groups, each equal to its own identifier;
 * AssemblyResources.GetModuleImageUri turns such a name into a pack URI of a PNG under
 * Images/TSeries.
 */
namespace Ralsalor.Printing.TSeriesDevices.Factories
{
    /// <summary>
    /// Names of the images of this module's ribbon groups.
    /// </summary>
    internal static class RibbonResourceNames
    {
        /// <summary>
        /// Because nameof yields the constant's name, CuttingSettings maps to
        /// "…/Images/TSeries/CuttingSettings.png", so renaming a constant also changes the image
        /// file it needs.
        /// </summary>
        public const string CuttingSettings = nameof(CuttingSettings);
        public const string LeftMargin = nameof(LeftMargin);
        public const string MarginExpandedIndicatorTip = nameof(MarginExpandedIndicatorTip);
        public const string MarginNormal = nameof(MarginNormal);
        public const string MarginNormalIndicatorTip = nameof(MarginNormalIndicatorTip);
        public const string MarginSettings = nameof(MarginSettings);
        public const string MarkerLength = nameof(MarkerLength);
        public const string MarkerLengthIndicatorTip = nameof(MarkerLengthIndicatorTip);
        public const string MarkerRadioAuto = nameof(MarkerRadioAuto);
        public const string MarkerRadioManual = nameof(MarkerRadioManual);
        public const string MarkerSeparator = nameof(MarkerSeparator);
        public const string MarkerSetOptions = nameof(MarkerSetOptions);
        public const string RibbonMarkerLengthFixed = nameof(RibbonMarkerLengthFixed);
    }
}
