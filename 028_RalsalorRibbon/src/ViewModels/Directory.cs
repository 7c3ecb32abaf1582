using System;
using System.IO;

namespace Ralsalor.Ribbon.ViewModels
{
    /// <summary>
    /// Folders the ribbon's view models read files from.
    /// </summary>
    internal static class Directory
    {
        /// <summary>
        /// The Resources folder next to the program, which holds the media pictures.
        /// </summary>
        public static string Resources => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
    }
}
