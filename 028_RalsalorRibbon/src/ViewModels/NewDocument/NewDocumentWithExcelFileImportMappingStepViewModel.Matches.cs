namespace Ralsalor.Ribbon.ViewModels.NewDocument;

using System.Linq;

public partial class NewDocumentWithExcelFileImportMappingStepViewModel
{
    /// <summary>
    /// A descriptor matches when device, media type, dimension and colour are chosen and one of
    /// the media has that dimension and colour and supports that device.
    /// </summary>
    private bool Matches(IExcelMediaDescriptorViewModel descriptor)
    {
        if (descriptor.SelectedDevice is null || descriptor.SelectedMediaType is null ||
            descriptor.SelectedMediaDimension is null || descriptor.SelectedMediaColor is null)
            return false;

        return this._medias.Any(e =>
            e.MediaDimension.Id == descriptor.SelectedMediaDimension.Value.Id &&
            e.Devices.Any(d => d.Id == descriptor.SelectedDevice.Value.Id) &&
            e.Color.Id == descriptor.SelectedMediaColor.Value.Id);
    }
}
