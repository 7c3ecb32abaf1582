using Ralsalor.Core.Interaction;

namespace Ralsalor.NavigatorPane.Views
{
    /// <summary>
    /// Dialog of the advanced sequence designer.
    /// </summary>
    public interface IAdvancedSequenceDialogView : IModalDialogView
    {
    }
}
