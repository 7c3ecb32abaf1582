/*
 * Reads the user messages of this assembly from its embedded resources, in Culture or, while
 * Culture is null, in the current UI culture.
 */
namespace Ralsalor.Printing.MkSeriesDevices
{
    /// <summary>
    /// Messages shown to the user.
    /// </summary>
    public class LocalizationResource
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal LocalizationResource()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // Created on first use and then reused for every lookup.
                if (ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("Ralsalor.Printing.MkSeriesDevices.LocalizationResource", typeof(LocalizationResource).Assembly);
                }

                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        /// Looked up anew on every read, so a change of Culture applies to the next read.
        /// </summary>
        public static string FormNotSupportedMediaTypeByRalsalorPrinter => ResourceManager.GetString("FormNotSupportedMediaTypeByRalsalorPrinter", resourceCulture);
    }
}
