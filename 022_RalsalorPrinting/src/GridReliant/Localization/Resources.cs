/*
 * Reads strings from an embedded resource table through one ResourceManager, created on first use.
 * Culture is a static field passed to every lookup, so setting it changes the language of every
 * later read in the process. While it is null, the ResourceManager falls back to the current UI
 * culture.
 */
namespace Ralsalor.Printing.GridReliant.Localization
{
    /// <summary>
    /// Accessor over the localization resource table of this namespace, in the form the resource
    /// designer writes: each property reads its own name as the key in the current Culture.
    /// </summary>
    public class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The manager is built on first access and kept for all later reads.
                if (resourceMan == null)
                {
                    // The base name must match the embedded resource name in this assembly, or
                    // GetString throws MissingManifestResourceException.
                    resourceMan = new global::System.Resources.ResourceManager("Ralsalor.Printing.GridReliant.Localization.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        public static string Services__BarcodeFallbackBitmapImageBuilder__UnsupportedBarcodeFormatForFallBackError
        {
            get
            {
                // nameof keeps the key identical to the property name, so renaming the property
                // renames the key it reads.
                return ResourceManager.GetString(nameof(Services__BarcodeFallbackBitmapImageBuilder__UnsupportedBarcodeFormatForFallBackError), resourceCulture);
            }
        }

        public static string SortingColumnAlignment
        {
            get
            {
                return ResourceManager.GetString(nameof(SortingColumnAlignment), resourceCulture);
            }
        }

        public static string SortingColumnBold
        {
            get
            {
                return ResourceManager.GetString(nameof(SortingColumnBold), resourceCulture);
            }
        }
    }
}
