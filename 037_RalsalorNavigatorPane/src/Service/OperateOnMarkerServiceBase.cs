/*
 * Base for services that act on the markers selected in the navigator. It tracks the current
 * navigator view model from NavigatorViewModelCreatedEvent and keeps a CollectionChanged handler
 * on its SelectedMarkerControllers. Selection changes and non-null apply-template settings are
 * funnelled into the abstract SelectedMarkerChanged hook, and NavigatorViewModelReplaced reports
 * each navigator swap. Derived classes share Locker, and ReloadMode is set while
 * PublishNewSettingsValue broadcasts a setting.
 */
using System;
using System.Collections.Specialized;
using Prism.Events;
using Ralsalor.Business.Events;
using Ralsalor.Business.MarkerComponents;
using Ralsalor.Core.Events;
using Ralsalor.Core.Views;

namespace Ralsalor.NavigatorPane.Service
{
    /// <summary>
    ///  NOTE: MarkerService'ler bu class'tan kalitabilirler.
    /// </summary>
    public abstract class OperateOnMarkerServiceBase
    {
        private readonly IEventAggregator _eventAggregator;
        private INavigatorViewModelCore _navigatorViewModel;
        private readonly object _locker;
        private bool _reloadMode;

        protected abstract void NavigatorViewModelReplaced(bool isPreviousModel, bool isPreviousSelected);

        protected abstract void SelectedMarkerChanged();

        protected IEventAggregator EventAggregator => _eventAggregator;

        protected INavigatorViewModelCore NavigatorViewModel
        {
            get => _navigatorViewModel;
            set => _navigatorViewModel = value;
        }

        protected object Locker => _locker;

        protected bool ReloadMode
        {
            get => _reloadMode;
            set => _reloadMode = value;
        }

        protected OperateOnMarkerServiceBase(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _eventAggregator.GetEvent<NavigatorViewModelCreatedEvent>().Subscribe(NavigatorViewModelChangedHandler);
            _eventAggregator.GetEvent<SettingsChangedEvent<ApplyTemplateMode?>>()?.Subscribe(OnApplyTemplateChanged);
            _locker = new object();
        }

        /// <summary>
        /// A non-null template mode is treated as a selection change. Null, which
        /// PublishNewSettingsValue publishes after every setting, goes to the overridable
        /// OnNullApplyTemplate, which does nothing here.
        /// </summary>
        private void OnApplyTemplateChanged(ApplyTemplateMode? e)
        {
            if (e != null)
            {
                SelectedMarkerChanged();
                return;
            }

            OnNullApplyTemplate();
        }

        protected virtual void OnNullApplyTemplate()
        {
        }

        private void NavigatorViewModelChangedHandler(INavigatorViewModelCore e)
        {
            lock (_locker)
            {
                // Both flags are captured before the field is overwritten, telling derived classes
                // whether a navigator existed and had at least one selected marker. A null
                // collection counts as not selected.
                var isPreviousModel = _navigatorViewModel != null;
                var isPreviousSelected = _navigatorViewModel?.SelectedMarkerControllers?.Count > 0;
                if (isPreviousModel)
                {
                    if (_navigatorViewModel?.SelectedMarkerControllers != null)
                    {
                        // Detaching from the old collection stops its later changes from calling
                        // SelectedMarkerChanged after the swap.
                        _navigatorViewModel.SelectedMarkerControllers.CollectionChanged -= SelectedMarkerControllersChangedHandler;
                    }
                }
                _navigatorViewModel = e;
                if (_navigatorViewModel?.SelectedMarkerControllers != null)
                {
                    _navigatorViewModel.SelectedMarkerControllers.CollectionChanged += SelectedMarkerControllersChangedHandler;
                }
                NavigatorViewModelReplaced(isPreviousModel, isPreviousSelected);
            }
        }

        private void SelectedMarkerControllersChangedHandler(object sender, NotifyCollectionChangedEventArgs e)
        {
            lock (_locker)
            {
                SelectedMarkerChanged();
            }
        }

        public void PublishNewSettingsValue<T>(T value)
        {
            // Prism subscriptions made without a thread option run inside Publish, so this
            // instance's own handlers, such as OnNullApplyTemplate, see ReloadMode as true.
            ReloadMode = true;
            _eventAggregator.GetEvent<SettingsChangedEvent<T>>()?.Publish(value);
            _eventAggregator.GetEvent<SettingsChangedEvent<ApplyTemplateMode?>>()?.Publish(null);
            ReloadMode = false;
        }
    }
}
