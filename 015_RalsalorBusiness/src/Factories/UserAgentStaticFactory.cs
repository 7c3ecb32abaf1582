/*
 * Builds a user agent from a resource prefix followed by the entry assembly's version, read once;
 * without an entry assembly, only the prefix remains.
 */
using System.Reflection;
using Ralsalor.Business.Model;
using Ralsalor.Business.Properties;

namespace Ralsalor.Business.Factories
{
    public static class UserAgentStaticFactory
    {
        private static readonly string Version = Assembly.GetEntryAssembly()?.GetName().Version.ToString();

        public static string UserAgent => Resources.Ralsalor4 + Version;
    }
}
