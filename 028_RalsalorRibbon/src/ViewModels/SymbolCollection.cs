/*
 * Named list type that holds SymbolIcon items.
 */
using System.Collections.Generic;

namespace Ralsalor.Ribbon.ViewModels
{
    public class SymbolCollection : List<SymbolIcon>
    {
    }
}
