using System.Globalization;

namespace Ralsalor.Printing.TSeriesDevices.Factories
{
    /// <summary>
    /// Finds the images of this module's ribbon groups, which sit in the shared resources assembly.
    /// </summary>
    internal static class AssemblyResources
    {
        /// <summary>
        /// The pack URI of the named image, e.g. "/Ralsalor.Resources;component/Images/TSeries/MarkerLength.png".
        /// </summary>
        public static string GetModuleImageUri(string imageName)
        {
            return string.Format(CultureInfo.InvariantCulture, "/Ralsalor.Resources;component/Images/TSeries/{0}.png", imageName);
        }
    }
}
