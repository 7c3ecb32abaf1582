using System.Globalization;

namespace Norbeza.Core.Components.Extensions
{
    /// <summary>
    /// Finds the images of the icon store, which sit in the shared resources assembly.
    /// </summary>
    public static class IconStoreExtensions
    {
        /// <summary>
        /// The pack URI of the icon's image, e.g. "/Ralsalor.Resources;component/Images/IconStore/NoFrame.png".
        /// </summary>
        public static string LoadIcon(IconStoreIcons icon)
        {
            return string.Format(CultureInfo.InvariantCulture, "/Ralsalor.Resources;component/Images/IconStore/{0}.png", icon);
        }
    }
}
