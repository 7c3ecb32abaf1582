using System.Collections.Generic;
using System.Linq;
using Norbeza.Infrastructure.Serializers;
using Prism.Events;
using Ralsalor.Core.Events;
using Ralsalor.Core.Factories;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;

namespace Ralsalor.Business.Command
{
    /// <summary>
    /// Undoable new layout of the selected marker: the marker takes the target settings as its own
    /// template, and each text stays with the cell of the same id (new cells start with the stored
    /// text of that id, if any). Undo puts back the layout, the texts and whether the marker had a
    /// template of its own.
    /// </summary>
    public class ChangeTemplateLayout : IChangeTemplateLayout
    {
        private readonly ISerializer _serializer;
        private readonly IMarkerViewModelFactory _markerViewModelFactory;
        private readonly IEventAggregator _eventAggregator;
        private INavigatorViewModelCore _navigatorViewModel;
        private IList<IComponentSettings> _targetSettings;
        private IMarkerViewModel _markerViewModel;
        private string _previousTemplate;
        private string _newTemplate;
        private bool _previousCustomTemplate;
        private IList<ITextViewModel> _texts;

        public ChangeTemplateLayout(ISerializer serializer, IMarkerViewModelFactory markerViewModelFactory, IEventAggregator eventAggregator)
        {
            _serializer = serializer;
            _markerViewModelFactory = markerViewModelFactory;
            _eventAggregator = eventAggregator;
        }

        public void SetParameters(INavigatorViewModelCore navigatorViewModel, IList<IComponentSettings> targetSettings)
        {
            _navigatorViewModel = navigatorViewModel;
            _targetSettings = targetSettings;
        }

        public void Execute()
        {
            // The first Execute takes the marker and its state; a redo reuses them.
            if (_markerViewModel == null)
            {
                _markerViewModel = _navigatorViewModel.SelectedMarkerControllers[0].ViewModel;
                _previousTemplate = _serializer.Serialize(_markerViewModel.GetComponentsSettings().ToList());
                _newTemplate = _serializer.Serialize(_targetSettings.ToList());
                _previousCustomTemplate = _markerViewModel.CustomTemplate;
                _texts = _markerViewModel.ComponentsViewModel.Where(e => e.Model != null).Select(e => e.Model).ToList();
            }

            Apply(_newTemplate, true);
        }

        public void Undo()
        {
            if (_markerViewModel == null)
            {
                return;
            }

            Apply(_previousTemplate, _previousCustomTemplate);
        }

        private void Apply(string template, bool customTemplate)
        {
            _markerViewModelFactory.ApplyTemplate(_markerViewModel.Marker, template, _markerViewModel);
            foreach (var component in _markerViewModel.ComponentsViewModel.Where(e => e.Model != null))
            {
                var text = _texts.FirstOrDefault(e => e.Id == component.Model.Id);
                if (text != null)
                {
                    component.Model = new TextViewModel(text.JoinedValue, text.Metadata) { Id = text.Id };
                }
            }

            _markerViewModel.CustomTemplate = customTemplate;
            _markerViewModel.Refresh(false);
            _navigatorViewModel.MarkerLengthChanged();
            _eventAggregator.GetEvent<ValidationInfosChangedEvent>().Publish(true);
        }
    }
}
