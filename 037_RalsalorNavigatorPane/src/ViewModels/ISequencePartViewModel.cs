/*
 * Contract for one editable sequence part, with a name, index, padding directions and capability
 * flags.
 */
using System.Collections.ObjectModel;

namespace Ralsalor.NavigatorPane.ViewModels
{
    using Ralsalor.Core.ViewModels;

    public interface ISequencePartViewModel : ISequencePart
    {
        bool CanManagePadding { get; }

        bool CanTypeText { get; }

        int Index { get; }

        string Name { get; set; }

        ObservableCollection<PaddingDirection> PaddingDirections { get; }

        /// <summary>
        /// Copy returns the full part view model type, not just the base sequence part.
        /// </summary>
        ISequencePartViewModel Copy();
    }
}
