using Ralsalor.Core.Interaction;

namespace Ralsalor.NavigatorPane.Views
{
    /// <summary>
    /// Dialog with the settings of marker content inversion.
    /// </summary>
    public interface IMarkerInversionSettingsDialogView : IModalDialogView
    {
    }
}
