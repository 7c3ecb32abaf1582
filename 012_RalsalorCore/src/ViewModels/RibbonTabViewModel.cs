/*
 * A ribbon tab with display Text that notifies only on change and a Groups collection created once
 * in the constructor for subclasses to fill. ContextualGroupName is left null here;
 * EditorRibbonTabViewModel sets it.
 */
using System.Collections.ObjectModel;
using Prism.Mvvm;

namespace Ralsalor.Core.ViewModels
{
    public class RibbonTabViewModel : BindableBase, IRibbonTabViewModel
    {
        #region fields

        private string _text;

        #endregion fields

        #region constructors

        public RibbonTabViewModel()
        {
            Groups = new ObservableCollection<RibbonGroupViewModel>();
        }

        #endregion constructors

        public ObservableCollection<RibbonGroupViewModel> Groups { get; }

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

        public string ContextualGroupName { get; set; }
    }
}
