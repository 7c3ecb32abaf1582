using System.Collections.Generic;

namespace Ralsalor.Printing.Models
{
    /// <summary>
    /// A print preview that shows several markers at once, one item each.
    /// </summary>
    public interface IMultiMarkerPreviewViewModel
    {
        IList<IPreviewItemViewModel> Items { get; }
    }
}
