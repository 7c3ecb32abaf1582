/*
 * Ribbon group that exposes a combo command with a parameter of type T.
 */
using Prism.Commands;

namespace Ralsalor.Core.ViewModels
{
    public interface IRibbonGroupViewModel<T>
    {
        DelegateCommand<T> ComboCommand { get; }
    }
}
