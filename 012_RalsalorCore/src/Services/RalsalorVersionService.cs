/*
 * Reports the running application's version as the entry assembly's version string; it is null
 * when there is no entry assembly, which makes Version.TryParse treat it as unparseable.
 */
using System;
using System.Reflection;

namespace Ralsalor.Core.Services
{
    public class RalsalorVersionService : IRalsalorVersionService
    {
        #region Public Methods

        public string Version => Assembly.GetEntryAssembly()
            ?.GetName()
            .Version.ToString();
        #endregion
    }
}
