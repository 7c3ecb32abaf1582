/*
 * Ribbon group view model for a symbol picker whose items are grouped in named sets. The
 * constructor flattens every set into one item array for the base group and keeps the dictionary
 * for choosing a set. SelectedSymbolSet raises a change notification only when a different
 * key/value pair is assigned.
 */
using System.Collections.Generic;
using System.Linq;
using Prism.Commands;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Ribbon.ViewModels
{
    public class SymbolBoxViewModel<T, TItem, TColl> : GroupViewModel<T, TItem> where TItem : class, IRibbonRadioItemViewModel<T>
                                                                                where TColl : IList<TItem>
    {
        private KeyValuePair<string, TColl> _selectedSymbolSet;
        private IDictionary<string, TColl> _itemsDictionary;

        public SymbolBoxViewModel(DelegateCommand<T> command, IDictionary<string, TColl> items)
            : base(100, 0, command, null, items.Values.SelectMany(e => (IEnumerable<TItem>) e).ToArray())
        {
            ItemsDictionary = items;
        }
        
        public IDictionary<string, TColl> ItemsDictionary
        {
            get => _itemsDictionary;
            private set => _itemsDictionary = value;
        }
        
        public KeyValuePair<string, TColl> SelectedSymbolSet
        {
            get => _selectedSymbolSet;
            set
            {
                // KeyValuePair equality compares both key and collection, so reassigning the same
                // pair raises no notification.
                if (value.Equals(_selectedSymbolSet))
                {
                    return;
                }
                _selectedSymbolSet = value;
                RaisePropertyChanged(nameof(SelectedSymbolSet));
            }
        }
        
    }
}
