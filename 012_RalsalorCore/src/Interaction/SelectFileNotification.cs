/*
 * Request and result holder for file dialogs. OpenSaveDialog picks a save dialog, and Result and
 * FileName are written back after the dialog is shown.
 */
namespace Ralsalor.Core.Interaction
{
    #pragma warning disable 3009
    [System.CLSCompliant(false)]
    public class SelectFileNotification : Notification
    {
        public string InitialDirectory { get; set; }
        public string FileName { get; set; }
        public string Filter { get; set; }
        public bool? Result { get; set; }
        public bool OpenSaveDialog { get; set; }
    }
    #pragma warning restore 3009
}
