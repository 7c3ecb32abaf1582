/*
 * Immutable backstage menu entry holding its priority, selectability, close-on-click flag, header
 * and command, all fixed by the constructor.
 */
using Prism.Commands;

namespace Ralsalor.Core.ViewModels
{
    public class RibbonBackstageItemViewModel : IRibbonBackstageItemViewModel
    {
        public RibbonBackstageItemViewModel(byte priority, bool isSelectable, bool closeOnClick, string header, DelegateCommand command)
        {
            Priority = priority;
            IsSelectable = isSelectable;
            CloseOnClick = closeOnClick;
            Header = header;
            Command = command;
        }
        public byte Priority { get; }

        public bool IsSelectable { get; }

        /// <summary>
        /// Entries of this type are never group separators.
        /// </summary>
        public bool IsGroupSeparator => false;

        public bool CloseOnClick { get; }

        public string Header { get; }

        public DelegateCommand Command { get; }
    }
}
