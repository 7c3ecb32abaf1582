/*
 * Extends the marker preview view model with a data template name and the list of preview items it
 * shows.
 */
#region

using System.Collections.Generic;
using Ralsalor.Core.Printing;
using Ralsalor.Core.TemplateSelectors;
using Ralsalor.Printing.MkSeriesDevices.Model;

#endregion

namespace Ralsalor.Printing.MkSeriesDevices.Model
{
    public interface IMkMarkerPreviewViewModel : IMarkerPreviewViewModel, IDataTemplateNameProvider
    {
        IList<PreviewItemViewModel> Items { get; }
    }
}
