using System;
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Ribbon.ViewModels.MediaSelector
{
    /// <summary>
    /// Represents a view-model for an item in a group in the <see cref="Views.MediaSelector.RibbonMediaMenu"/> view.
    /// </summary>
    public class RibbonMediaItemViewModel : IRibbonMediaItemViewModel
    {
        private readonly Func<IRibbonColoredMediaItemViewModel> _createRibbonColoredMediaItemViewModel;
        private string _code;
        private IList<IRibbonColoredMediaItemViewModel> _coloredMediaList;

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonMediaItemViewModel"/> class.
        /// </summary>
        public RibbonMediaItemViewModel(Func<IRibbonColoredMediaItemViewModel> createRibbonColoredMediaItemViewModel)
        {
            _createRibbonColoredMediaItemViewModel = createRibbonColoredMediaItemViewModel;
        }

        /// <summary>
        /// Gets the code of the <see cref="RibbonMediaItemViewModel"/>, the code is the combination between codes of <see cref="IMedia"/>'s width and height's <see cref="IMediaLength"/>.
        /// </summary>
        public string Code
        {
            get => _code;
            private set => _code = value;
        }

        /// <summary>
        /// Gets the collection of <see cref="RibbonColoredMediaItemViewModel"/> that are associated with the <see cref="IMedia"/>'s color in this instance.
        /// </summary>
        public IList<IRibbonColoredMediaItemViewModel> ColoredMediaList
        {
            get => _coloredMediaList;
            private set => _coloredMediaList = value;
        }

        /// <inheritdoc />
        public void Initialize(IGrouping<IMediaDimension, IMedia> grouping)
        {
            Code = grouping.Key.Code;
            // Colours are ordered by Color.Id, so the display order is stable regardless of the
            // input order; each grouping yields one colour item per media entry.
            ColoredMediaList = grouping.AsEnumerable().OrderBy(e => e.Color.Id)
                .Select(e => GetColoredMediaItem(e)).ToList();
        }

        private IRibbonColoredMediaItemViewModel GetColoredMediaItem(IMedia e)
        {
            // The factory must return a new instance per call, or items would share and overwrite
            // one another's state.
            var coloredMediaItemViewModel = _createRibbonColoredMediaItemViewModel();
            coloredMediaItemViewModel.Initialize(e);
            return coloredMediaItemViewModel;
        }
    }
}
