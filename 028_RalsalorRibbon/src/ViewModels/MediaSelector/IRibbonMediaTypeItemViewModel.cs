/*
 * Navigation level for one media type. Initialize takes IMedia grouped under an IMediaType key,
 * and the level exposes a code, a large image and media items.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Ribbon.ViewModels.MediaSelector
{
    public interface IRibbonMediaTypeItemViewModel : IRibbonMediaNavigationViewModel
    {
        string Code { get; }

        string LargeImage { get; }

        IList<IRibbonMediaItemViewModel> MediaItems { get; }

        void Initialize(IGrouping<IMediaType, IMedia> grouping);
    }
}
