using System;
using System.Globalization;

namespace Ralsalor.CompositePresentation.Services
{
    /// <summary>
    /// Looks for a newer version on the update branch and offers to install it.
    /// </summary>
    public interface IUpdateChecker
    {
        void CheckForUpdates(string updateBranch, Version userInstalledVersion, CultureInfo userInstalledVersionCurrentCulture);
    }
}
