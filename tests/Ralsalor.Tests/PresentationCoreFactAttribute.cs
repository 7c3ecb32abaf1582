using System;
using Xunit;

namespace Ralsalor.Tests
{
    /// <summary>
    /// A fact that runs only where WPF loads: 034's connection view models implement interfaces
    /// with System.Windows.Visibility members, and the installers of the start register WPF views;
    /// Mono cannot load such types without PresentationCore and PresentationFramework.
    /// </summary>
    public sealed class PresentationCoreFactAttribute : FactAttribute
    {
        public PresentationCoreFactAttribute()
        {
            if (Type.GetType("System.Windows.Window, PresentationFramework, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35") == null)
            {
                Skip = "WPF does not load here";
            }
        }
    }
}
