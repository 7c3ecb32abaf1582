/*
 * A named group of ribbon buttons inside a tab. The Buttons collection is created once in either
 * constructor. Text notifies only when it changes. CollapsedImage starts as a resource path, which
 * the parameterless constructor keeps. The three-argument constructor overwrites it, even with
 * null.
 */
using System.Collections.ObjectModel;
using Prism.Mvvm;

namespace Ralsalor.Core.ViewModels
{
    public class RibbonGroupViewModel : BindableBase
    {
        #region fields

        private string _text;

        #endregion fields

        #region properties

        public string CollapsedImage { get; set; } = "/Ralsalor.Resources;component/Images/copy_16.png";

        #endregion properties

        #region constructors

        public RibbonGroupViewModel()
        {
            Buttons = new ObservableCollection<RibbonButtonViewModel>();
        }

        public RibbonGroupViewModel(string text, string collapsedImage, params RibbonButtonViewModel[] buttons)
        {
            Text = text;
            Buttons = new ObservableCollection<RibbonButtonViewModel>(buttons);
            CollapsedImage = collapsedImage;
        }

        #endregion constructors

        public ObservableCollection<RibbonButtonViewModel> Buttons { get; }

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
    }
}
