/*
 * Contextual ribbon group with a name, a header, a brush colour and an active state that can be
 * set.
 */
using System.Windows.Media;

namespace Ralsalor.Core.ViewModels
{
    public interface IRibbonContextualGroupViewModel
    {
        SolidColorBrush Color { get; }
        string Header { get; }
        bool IsActive { get; set; }
        string Name { get; }
    }
}
