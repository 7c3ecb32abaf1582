/*
 * Pairs a modal dialog view with its view model, which can be set.
 */
namespace Ralsalor.Core.Interaction
{
    public interface IModalDialogView
    {
        IModalDialogViewModel ViewModel { get; set; }
    }
}
