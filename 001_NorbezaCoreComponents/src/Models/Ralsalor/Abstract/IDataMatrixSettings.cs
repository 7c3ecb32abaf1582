/*
 * Ralsalor Data Matrix settings: dot size, version row and column, and CopySettingsTo onto another
 * instance.
 */
namespace Norbeza.Core.Components.Models.Ralsalor.Abstract
{
    public interface IDataMatrixSettings : IBarcodeSettings
    {
        int DotSize { get; set; }
        int VersionRow { get; set; }
        int VersionColumn { get; set; }
        void CopySettingsTo(IDataMatrixSettings target);
    }
}
