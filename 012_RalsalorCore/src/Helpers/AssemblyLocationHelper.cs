/*
 * Returns the directory that holds this assembly by turning its code-base URI into a local file
 * path and cutting it at the last backslash.
 */
using System;

namespace Ralsalor.Core.Helpers
{
    public static class AssemblyLocationHelper
    {
        public static string Location()
        {
            var path = typeof(AssemblyLocationHelper).Assembly.CodeBase;
            var uri = new Uri(path);
            var pathName = uri.LocalPath;

            return pathName.Substring(0, pathName.LastIndexOf('\\'));
        }
    }
}
