using System;
using Xunit;

namespace Ralsalor.Tests.P034
{
    /// <summary>
    /// A fact that runs only where PresentationCore loads: the connection view models that the CSV
    /// and Excel connectors read implement interfaces with System.Windows.Visibility members, and
    /// Mono cannot load such types without PresentationCore.
    /// </summary>
    public sealed class PresentationCoreFactAttribute : FactAttribute
    {
        public PresentationCoreFactAttribute()
        {
            if (Type.GetType("System.Windows.Visibility, PresentationCore, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35") == null)
            {
                Skip = "PresentationCore does not load here";
            }
        }
    }
}
