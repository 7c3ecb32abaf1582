/*
 * One backstage entry with a byte priority, a command and a header, plus flags for closing on
 * click, being selectable and being a group separator.
 */
using Prism.Commands;

namespace Ralsalor.Core.ViewModels
{
    public interface IRibbonBackstageItemViewModel
    {
        byte Priority { get; }
        bool CloseOnClick { get; }
        DelegateCommand Command { get; }

        string Header { get; }

        bool IsSelectable { get; }

        bool IsGroupSeparator { get; }
    }        
}
