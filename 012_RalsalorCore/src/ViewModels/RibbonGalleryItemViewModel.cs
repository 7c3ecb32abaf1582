/*
 * A gallery entry with text, subtext, a large image and a typed argument. IsMatch starts true.
 * Subtext and IsMatch notify on change, while IsHeader, ToolTip, Background and Foreground are
 * plain properties.
 */
using Prism;

namespace Ralsalor.Core.ViewModels
{
    public class RibbonGalleryItemViewModel<T> : RibbonButtonViewModel, IItemWithParamater<T>
    {
        #region fields

        string _subtext;

        bool _isMatch;

        #endregion fields

        #region properties

        public T CommandParameter { get; }

        #endregion properties

        #region constructors

        public RibbonGalleryItemViewModel(string text, string subtext, string imageSource, T commandParameter)
        {
            // _isMatch defaults to false, so this assignment stores true and raises a
            // notification.
            IsMatch = true;
            CommandParameter = commandParameter;
            Text = text;
            Subtext = subtext;
            // Only the large slot is set, but the base getter lets SmallImage fall back to it.
            LargeImage = imageSource;
        }

        #endregion constructors

        public bool IsHeader { get; set; }

        public string Subtext
        {
            get { return _subtext; }
            set { SetProperty(ref _subtext, value); }
        }

        public bool IsMatch
        {
            get { return _isMatch; }
            set
            {
                if (_isMatch == value)
                    return;

                _isMatch = value;
                RaisePropertyChanged(nameof(IsMatch));
            }
        }

        public string ToolTip { get; set; }

        public string Background { get; set; }

        public string Foreground { get; set; }
    }
}
