/*
 * Gives typed access to the localized strings embedded as
 * "Ralsalor.Printing.MkSeriesDevices.Strings": each property looks up the resource of its own name
 * through one shared ResourceManager, using the culture in Culture. The manager is created on the
 * first lookup and reused after that. A Culture set once applies to every later lookup, and while
 * it is null, the current UI culture of the thread decides.
 */
namespace Ralsalor.Printing.MkSeriesDevices
{
    /// <summary>
    /// Sensor names of the label size command, data template names (Navigator/Views/Skeleton.xaml) and connector messages.
    /// </summary>
    public class Strings
    {
        /// <summary>
        /// Shared by every property; stays null until the first lookup.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// All members are static, so an instance is never needed.
        /// </summary>
        internal Strings()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (ReferenceEquals(resourceMan, null))
                {
                    // Reads the resources embedded in the same assembly as this class.
                    resourceMan = new global::System.Resources.ResourceManager("Ralsalor.Printing.MkSeriesDevices.Strings", typeof(Strings).Assembly);
                }

                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            // Null leaves the choice of language to the current UI culture at each lookup.
            set { resourceCulture = value; }
        }

        /// <summary>
        /// Each property name must match its resource key exactly; a key missing from the resources
        /// makes GetString return null instead of throwing.
        /// </summary>
        public static string AppSettings_Domain_Entities_LadderDimension_Sensor => ResourceManager.GetString("AppSettings_Domain_Entities_LadderDimension_Sensor", resourceCulture);

        public static string AppSettings_Domain_Entities_PpqDimension_Sensor_PPQ => ResourceManager.GetString("AppSettings_Domain_Entities_PpqDimension_Sensor_PPQ", resourceCulture);

        public static string AppSettings_Domain_Entities_PpdDimension_Sensor_SDX => ResourceManager.GetString("AppSettings_Domain_Entities_PpdDimension_Sensor_SDX", resourceCulture);

        public static string AppSettings_Domain_Entities_PptDimension_Sensor_SDX => ResourceManager.GetString("AppSettings_Domain_Entities_PptDimension_Sensor_SDX", resourceCulture);

        public static string AppSettings_Domain_Entities_PpxDimension_Sensor_SDX => ResourceManager.GetString("AppSettings_Domain_Entities_PpxDimension_Sensor_SDX", resourceCulture);

        public static string AppSettings_Domain_Entities_Media_Preview_Ladder => ResourceManager.GetString("AppSettings_Domain_Entities_Media_Preview_Ladder", resourceCulture);

        public static string AppSettings_Domain_Entities_Media_Preview_Emboss => ResourceManager.GetString("AppSettings_Domain_Entities_Media_Preview_Emboss", resourceCulture);

        public static string AppSettings_Domain_Entities_Media_Preview_Horizontal => ResourceManager.GetString("AppSettings_Domain_Entities_Media_Preview_Horizontal", resourceCulture);

        public static string AppSettings_Domain_Entities_Media_Preview_Ppt => ResourceManager.GetString("AppSettings_Domain_Entities_Media_Preview_Ppt", resourceCulture);

        public static string AppSettings_Domain_Entities_Media_Preview_Ppx => ResourceManager.GetString("AppSettings_Domain_Entities_Media_Preview_Ppx", resourceCulture);

        public static string MkPrintDialogSettings => ResourceManager.GetString("MkPrintDialogSettings", resourceCulture);

        /// <summary>
        /// Connector messages, looked up again on each read so that a changed Culture takes effect.
        /// </summary>
        public static string UsbConnectorLessBytesWrittedError => ResourceManager.GetString("UsbConnectorLessBytesWrittedError", resourceCulture);

        public static string UsbConnectorReturnedInsufficientData => ResourceManager.GetString("UsbConnectorReturnedInsufficientData", resourceCulture);
    }
}
