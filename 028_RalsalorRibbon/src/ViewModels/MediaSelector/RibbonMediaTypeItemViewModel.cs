/*
 * Builds the view-model for one media type: it takes media grouped by type, uses the type's code
 * as both title and code, derives an image path from that code, and splits the media by dimension
 * into item view-models made by the injected factory. Each item is handed its dimension subgroup
 * and builds its own colored entries from it. The setters raise no change notification, so a view
 * sees these values only if Initialize runs before it binds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Mvvm;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Ribbon.ViewModels.MediaSelector
{
    /// <summary>
    /// Represents a view-model for a media group item in the <see cref="Views.MediaSelector.RibbonMediaMenu"/> view.
    /// </summary>
    public class RibbonMediaTypeItemViewModel : BindableBase, IRibbonMediaTypeItemViewModel
    {
        private readonly Func<IRibbonMediaItemViewModel> _createRibbonMediaItemViewModel;
        private string _code;
        private string _largeImage;
        private IList<IRibbonMediaItemViewModel> _mediaItems;
        private string _title;

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonMediaTypeItemViewModel"/> class.
        /// </summary>
        public RibbonMediaTypeItemViewModel(Func<IRibbonMediaItemViewModel> createRibbonMediaItemViewModel)
        {
            _createRibbonMediaItemViewModel = createRibbonMediaItemViewModel;
        }

        /// <inheritdoc />
        public string Code
        {
            get => _code;
            private set => _code = value;
        }

        /// <inheritdoc />
        public string LargeImage
        {
            get => _largeImage;
            private set => _largeImage = value;
        }

        /// <inheritdoc />
        public IList<IRibbonMediaItemViewModel> MediaItems
        {
            get => _mediaItems;
            private set => _mediaItems = value;
        }

        /// <inheritdoc />
        public string Title
        {
            get => _title;
            private set => _title = value;
        }

        /// <inheritdoc />
        public bool CanGoBack => true;

        /// <inheritdoc />
        public void Initialize(IGrouping<IMediaType, IMedia> grouping)
        {
            Title = grouping.Key.Code;
            Code = grouping.Key.Code;
            // The path is built from the type code, so a code of "Roll" gives
            // "Resources/Image/Printing/Media/Roll/TypeImage.png".
            LargeImage = "Resources/Image/Printing/Media/" + grouping.Key.Code + "/TypeImage.png";
            // LINQ GroupBy yields groups in the order each dimension first appears in this type's
            // media. ToList materializes the result, so the factory runs once per dimension here
            // and not again on each enumeration.
            MediaItems = grouping.GroupBy(e => e.MediaDimension).Select(e => GetMediaItem(e)).ToList();
        }

        /// <summary>
        /// The factory must return a new instance on each call, or every entry in MediaItems would
        /// be the same object holding the last group.
        /// </summary>
        private IRibbonMediaItemViewModel GetMediaItem(IGrouping<IMediaDimension, IMedia> e)
        {
            var mediaItem = _createRibbonMediaItemViewModel();
            mediaItem.Initialize(e);
            return mediaItem;
        }
    }
}
