using System.Windows.Data;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Core.Views
{
    /// <summary>
    /// A marker list together with the document settings, printer and scale its markers are shown
    /// with.
    /// </summary>
    public interface IMarkerListWithSettings : ISelectableMarkersList
    {
        IDocumentSettingsViewModel DocumentSettings { get; }

        int PrinterId { get; }

        /// <summary>
        /// Display scale in percent.
        /// </summary>
        int Scale { get; }

        bool IsReadOnly { get; set; }

        /// <summary>
        /// True for a list that only previews markers and is never edited.
        /// </summary>
        bool IsPreviewOnly { get; }

        ListCollectionView MarkerControllersCollectionView { get; }
    }
}
