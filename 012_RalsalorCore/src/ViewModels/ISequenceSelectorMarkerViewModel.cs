/*
 * A marker in the sequence selector. It holds the target sequence columns and image components, a
 * settable size, background and edit permission, and a read-only media geometry, foreground colour
 * and orientation.
 */
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Domain.Entities.AppSettings;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace Ralsalor.Core.ViewModels
{
    public interface ISequenceSelectorMarkerViewModel
    {
        ObservableCollection<ISequenceColumnViewModel> SequenceTargetCells { get; }

        ObservableCollection<ISimpleImageComponentViewModel> ImageComponentViewModels { get; }

        int MarkerHeight { get; set; }

        int MarkerWidth { get; set; }

        string MarkerBackground { get; set; }

        bool EditTemplateAllowed { get; set; }

        Geometry MediaGeometry { get; }

        string ForegroundColor { get; }

        MarkerOrientation MarkerOrientation { get; }
    }
}
