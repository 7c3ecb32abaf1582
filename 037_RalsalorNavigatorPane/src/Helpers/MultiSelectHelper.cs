/*
 * Keeps a view-model selection collection and a view's selected-items list in step in both
 * directions. Changes to SelectedItems are copied into ViewSelectedItems between the begin and end
 * update callbacks. The view reports its own changes through ViewSelectionChanged, which copies
 * them back. Both directions share a lock and a processing flag, so a change made while one
 * direction is copying is not echoed back. Each direction unfocuses the text-box components of
 * markers that leave the selection, and throws when a marker appears twice.
 */
using Prism.Ioc;
using Ralsalor.Core;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;

namespace Ralsalor.NavigatorPane.Helpers
{
    public class MultiSelectHelper
    {
        private readonly object _lock;
        /// <summary>
        /// True while either handler is copying; a lock is re-entrant on the same thread, so this
        /// flag, not the lock, stops a change caused by the copy itself from being processed again.
        /// </summary>
        private bool _processingPropertyToView;
        private ObservableRangeCollection<IMarkerController> _selectedItems;
        private IList _viewSelectedItems;
        private Action _beginUpdateSelectionInView;
        private Action _endUpdateSelectionInView;

        public MultiSelectHelper()
        {
            _lock = new object();
        }

        public ObservableRangeCollection<IMarkerController> SelectedItems
        {
            get { return _selectedItems; }
            // ViewSelectedItems must be assigned before this setter runs and the value must be
            // non-null, since both are used without checks; the view list is then rebuilt from the
            // new collection without the begin and end callbacks.
            set
            {
                if (_selectedItems != null)
                {
                    _selectedItems.CollectionChanged -= SelectedMarkersCollectionChanged;
                }

                _selectedItems = value;
                // The handler is attached to each assigned collection and detached from the
                // previous one.
                _selectedItems.CollectionChanged += SelectedMarkersCollectionChanged;
                ViewSelectedItems.Clear();
                foreach (var marker in _selectedItems)
                {
                    ViewSelectedItems.Add(marker);
                }
            }
        }

        public IList ViewSelectedItems
        {
            get { return _viewSelectedItems; }
            set
            {
                _viewSelectedItems = value;
            }
        }

        public Action BeginUpdateSelectionInView
        {
            get { return _beginUpdateSelectionInView; }
            set
            {
                _beginUpdateSelectionInView = value;
            }
        }

        public Action EndUpdateSelectionInView
        {
            get { return _endUpdateSelectionInView; }
            set
            {
                _endUpdateSelectionInView = value;
            }
        }

        private void SelectedMarkersCollectionChanged(object e, NotifyCollectionChangedEventArgs eventArgs)
        {
            lock (_lock)
            {
                if (_processingPropertyToView)
                {
                    return;
                }

                _processingPropertyToView = true;
                // A reset carries no item lists, so every focused text box among the selected
                // markers loses focus and the view selection is cleared outright; the begin and
                // end callbacks are not called on this path.
                if (eventArgs.Action == NotifyCollectionChangedAction.Reset)
                {
                    foreach (ITextBoxComponentViewModel textBoxViewModel in ViewSelectedItems.Cast<IMarkerController>().SelectMany(c => c.ViewModel.ComponentsViewModel.OfType<ITextBoxComponentViewModel>()).Where(c => c.IsFocused).ToList())
                    {
                        textBoxViewModel.IsFocused = false;
                    }

                    ViewSelectedItems.Clear();
                    _processingPropertyToView = false;
                    return;
                }

                // Additions are applied before removals, so a replace event with new item B and
                // old item A first adds B and then removes A from the view list.
                BeginUpdateSelectionInView();
                if (eventArgs.NewItems != null)
                {
                    foreach (IMarkerController newItem in eventArgs.NewItems.Cast<IMarkerController>().ToList())
                    {
                        ViewSelectedItems.Add(newItem);
                    }
                }

                if (eventArgs.OldItems != null)
                {
                    foreach (IMarkerController newItem in eventArgs.OldItems.Cast<IMarkerController>().ToList())
                    {
                        ViewSelectedItems.Remove(newItem);
                    }
                }

                // Comparing the distinct count with the full count detects a marker listed twice:
                // [A, B, A] gives 2 against 3. The view list is serialized into the exception
                // message.
                if (ViewSelectedItems.Cast<IMarkerController>().Distinct().Count() !=
                    ViewSelectedItems.Count)
                {
                    throw new InvalidOperationException(new Norbeza.Infrastructure.Serializers.Serializer(new Norbeza.Infrastructure.Serializers.SerializationMappings()).Serialize(ViewSelectedItems));
                }

                EndUpdateSelectionInView();
                _processingPropertyToView = false;
            }
        }

        public void ViewSelectionChanged(IList addedItems, IList removedItems)
        {
            lock (_lock)
            {
                if (_processingPropertyToView)
                {
                    return;
                }

                _processingPropertyToView = true;

                var added = addedItems.Cast<IMarkerController>().ToList();
                var removed = removedItems.Cast<IMarkerController>().ToList();

                // With no SelectedItems assigned, the reported change is dropped and only the flag
                // is toggled.
                if (SelectedItems != null)
                {
                    // These range calls raise CollectionChanged, whose handler returns early
                    // because the flag is already set.
                    SelectedItems.AddRange(added);
                    SelectedItems.RemoveRange(removed);

                    foreach (ITextBoxComponentViewModel textBoxViewModel in removed.SelectMany(c => c.ViewModel.ComponentsViewModel.OfType<ITextBoxComponentViewModel>()).Where(c => c.IsFocused).ToList())
                    {
                        textBoxViewModel.IsFocused = false;
                    }

                    if (SelectedItems.Distinct().Count() != SelectedItems.Count())
                    {
                        // The exception message here is the undo history stack names, resolved
                        // from the container when the duplicate is found.
                        throw new InvalidOperationException(ContainerLocator.Current.Resolve<IUndoRedoService>().GetUndoHistoryStackNames());
                    }
                } 

                _processingPropertyToView = false;
            }
        }
    }
}
