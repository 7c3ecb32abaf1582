/*
 * Media item whose Initialize takes IMedia grouped under one IMediaDimension key. ColoredMediaList
 * holds the colored item view models.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Domain.Entities.AppSettings;
 
namespace Ralsalor.Ribbon.ViewModels.MediaSelector
{
    public interface IRibbonMediaItemViewModel
    {
        IList<IRibbonColoredMediaItemViewModel> ColoredMediaList { get; }
        void Initialize(IGrouping<IMediaDimension, IMedia> grouping);
    }
}
