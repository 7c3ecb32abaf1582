/*
 * Cloud browser over ICloudFileViewModel items. It also exposes storage size in megabytes, the
 * used percentage, the used size and its unit.
 */
namespace Ralsalor.Ribbon.ViewModels.FileBrowser
{
    public interface ICloudStorageViewModel : ICloudBrowserViewModel<ICloudFileViewModel>
    {
        double StorageSizeInMegabytes { get; set; }
        double UsedStoragePercentage { get; set; }
        double UsedStorageSize { get; set; }
        string UsedStorageUnit { get; set; }
    }
}
