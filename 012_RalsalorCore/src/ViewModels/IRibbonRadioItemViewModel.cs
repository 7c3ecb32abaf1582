/*
 * Radio item that carries a T parameter and is attached through SetContainer to a group of the
 * same T.
 */
namespace Ralsalor.Core.ViewModels
{
    public interface IRibbonRadioItemViewModel<T> : IItemWithParamater<T>
    { 
        void SetContainer(IRibbonGroupViewModel<T> container);
    
        bool IsChecked { get; set; }
    }
}
