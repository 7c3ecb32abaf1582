/*
 * A ribbon tab factory that also lists the printer ids it serves.
 */
using System.Collections.Generic;

namespace Ralsalor.Core.Factories
{
    public interface IEditorRibbonTabFactory : IRibbonTabFactory
    {
        ICollection<int> SupportedPrinterIds { get; }
    }
}
