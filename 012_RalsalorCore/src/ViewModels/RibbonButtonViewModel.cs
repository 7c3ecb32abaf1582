/*
 * The base view model for ribbon buttons: text, size, images, margin, width limits, collapse
 * thresholds and an optional command. Only Text and Margin raise change notifications, and only
 * when the value really changes. Each image getter falls back to the other, so a button given one
 * image shows it at either size.
 */
using Telerik.Windows.Controls;
using Prism.Commands;
using Prism.Mvvm;
using System.Windows;
using Telerik.Windows.Controls.RibbonView;

namespace Ralsalor.Core.ViewModels
{
    public class RibbonButtonViewModel : BindableBase
    {
        #region Private fields

        private string _text;
        private Thickness _margin = new Thickness(0,0,0,0);

        private string _smallImage;
        private string _largeImage;

        #endregion Private fields

        #region properties

        public double MaxWidth { get; set; } = double.PositiveInfinity;

        #endregion properties

        #region Constructors

        /// <summary>
        /// Used by container subclasses; it leaves Text, the images and Command null and Size at
        /// its default.
        /// </summary>
        public RibbonButtonViewModel()
        {
        }

        public RibbonButtonViewModel(string text, ButtonSize size, string image)
        {
            Text = text;
            Size = size;
            // Large stores the image in the large slot, and any other size stores it in the small
            // slot. The getters' fallback then exposes the image under both properties.
            if (size == ButtonSize.Large)
                LargeImage = image;
            else
                SmallImage = image;
        }

        public RibbonButtonViewModel(string text, ButtonSize size, string image, DelegateCommand command) : this(text, size, image)
        {
            Command = command;
        }

        #endregion Constructors

        public CollapseThreshold WhenToCollapseToSmall { get; set; }
        public CollapseThreshold WhenToCollapseToMedium { get; set; }

        /// <summary>
        /// Get-only, so only the four-argument constructor can set it; other buttons have a null
        /// command.
        /// </summary>
        public DelegateCommand Command { get; }

        public string Text
        {
            get { return _text; }
            set
            {
                if (_text != value)
                {
                    _text = value;
                    RaisePropertyChanged(nameof(Text));
                }
            }
        }

        public Thickness Margin
        {
            get { return _margin; }
            set
            {
                // Thickness.Equals compares all four sides, so an equal margin raises no
                // notification.
                if (value.Equals(_margin)) { return; }
                _margin = value;
                RaisePropertyChanged(nameof(Margin));
            }
        }

        public double MinWidth { get; set; }
        public ButtonSize Size { get; set; }

        public string SmallImage
        {
            get
            {
                // Example: with only a large image "a.png" set, SmallImage returns "a.png". With
                // neither set, it returns null.
                if (_smallImage == null && _largeImage != null)
                    return LargeImage;
                else
                    return _smallImage;
            }
            set { _smallImage = value; }
        }
        public string LargeImage
        {
            get { return _largeImage ?? _smallImage; }
            set { _largeImage = value; }
        }
    }
}
