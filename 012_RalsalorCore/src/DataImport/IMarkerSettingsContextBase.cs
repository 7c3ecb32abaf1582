namespace Ralsalor.Core.DataImport
{
    /// <summary>
    /// The import settings chosen for one printer family; each connector reads its own kind.
    /// </summary>
    public interface IMarkerSettingsContextBase
    {
    }
}
