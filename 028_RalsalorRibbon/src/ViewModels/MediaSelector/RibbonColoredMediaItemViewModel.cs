using Prism.Commands;
using Ralsalor.Core.Services;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Ribbon.ViewModels.MediaSelector
{
    /// <summary>
    /// Represents a view-model for an item of media color in a group item in the <see cref="Views.MediaSelector.RibbonMediaMenu" /> view.
    /// </summary>
    public class RibbonColoredMediaItemViewModel : IRibbonColoredMediaItemViewModel
    {
        private string _color;
        private string _foregroundColor;
        private IMedia _media;
        private readonly DelegateCommand<IMedia> _selectCommand;

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonColoredMediaItemViewModel"/> class.
        /// </summary>
        public RibbonColoredMediaItemViewModel(IChangeMediaOrPrinterCommandService printerCommandService)
        {
            // The command is shared from the service, so every colour item triggers the same media
            // change.
            this._selectCommand = printerCommandService.ChangeMediaCommand;
        }

        /// <summary>
        /// Gets the color code in <see cref="string"/> representation.
        /// </summary>
        public string Color
        {
            get => _color;
            private set => _color = value;
        }

        /// <inheritdoc />
        public string ForegroundColor
        {
            get => _foregroundColor;
            private set => _foregroundColor = value;
        }

        /// <summary>
        /// Gets the media that is associated with this instance.
        /// </summary>
        public IMedia Media
        {
            get => _media;
            private set => _media = value;
        }

        /// <inheritdoc />
        public DelegateCommand<IMedia> SelectCommand => _selectCommand;

        /// <inheritdoc />
        public void Initialize(IMedia media)
        {
            // Media and its Color must be non-null, since both colour codes are read from
            // Media.Color.
            Media = media;
            Color = media.Color.MediaColorCode;
            ForegroundColor = media.Color.ForegroundColorCode;
        }
    }
}
