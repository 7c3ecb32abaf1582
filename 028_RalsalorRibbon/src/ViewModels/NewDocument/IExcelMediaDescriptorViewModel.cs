/*
 * Row in the Excel media mapping that pairs a description with four choices: device, media type,
 * dimension and color. Each choice is picked from its own observable list of NamedValueWithId.
 * Every selection is nullable, so each may be unset. PropertyChanged is declared directly, so
 * callers can subscribe to changes. The import and export service takes collections of these rows.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Ralsalor.Ribbon.ViewModels.NewDocument
{
    public interface IExcelMediaDescriptorViewModel
    {
        string Description { get; }
        
        ObservableCollection<NamedValueWithId> AvailableDevices { get; }
        ObservableCollection<NamedValueWithId> AvailableMediaTypes { get; }
        ObservableCollection<NamedValueWithId> AvailableMediaDimensions { get; }
        ObservableCollection<NamedValueWithId> AvailableMediaColors { get; }

        NamedValueWithId? SelectedDevice { get; set; }
        NamedValueWithId? SelectedMediaType { get; set; }
        NamedValueWithId? SelectedMediaDimension { get; set; }
        NamedValueWithId? SelectedMediaColor { get; set; }

        event PropertyChangedEventHandler PropertyChanged;
    }
}
