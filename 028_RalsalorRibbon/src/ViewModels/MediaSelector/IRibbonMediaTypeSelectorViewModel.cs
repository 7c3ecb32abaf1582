/*
 * Navigation level whose Initialize takes a title and media grouped by IMediaType. Items holds
 * media type item views, whose own Initialize accepts the same IGrouping type.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Ribbon.ViewModels.MediaSelector
{
    public interface IRibbonMediaTypeSelectorViewModel : IRibbonMediaNavigationViewModel
    {
        ObservableCollection<IRibbonMediaTypeItemViewModel> Items { get; }

        void Initialize(string title, IList<IGrouping<IMediaType, IMedia>> groupings);
    }
}
