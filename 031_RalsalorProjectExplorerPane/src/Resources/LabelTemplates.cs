using System.Globalization;
using System.Resources;

namespace Ralsalor.Business.Resources
{
    /// <summary>
    /// Default names given to newly created items, read from LabelTemplates.resx.
    /// </summary>
    public static class LabelTemplates
    {
        private static readonly ResourceManager ResourceManager = new ResourceManager(typeof(LabelTemplates));

        public static string SolutionNameTemplate => ResourceManager.GetString(nameof(SolutionNameTemplate), CultureInfo.CurrentUICulture);
    }
}
