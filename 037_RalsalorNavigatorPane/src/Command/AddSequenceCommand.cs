using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Infrastructure.Serializers;
using Prism.Events;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Factories;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Core.Views;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;

namespace Ralsalor.NavigatorPane.Command
{
    /// <summary>
    /// Undoable sequence in the focused component: the first value goes into the component, in
    /// place of its selected text (or at the caret), and each further value into a copy of the
    /// marker inserted after it, at the same place of the same component. Undo gives the component
    /// its text back and removes the copies.
    /// </summary>
    public class AddSequenceCommand : InsertMarkersCommandBase, IAddSequenceCommand
    {
        private readonly IMarkerControllerFactory _markerControllerFactory;
        private readonly ISerializer _serializer;
        private INavigatorViewModelCore _navigator;
        private IList<string> _sequenceItems;
        private IMarkerController _markerController;
        private IEditableGridComponentViewModel _component;
        private ITextViewModel _previousText;
        private ITextViewModel _firstText;
        private bool _textsTaken;

        public AddSequenceCommand(IMarkerControllerFactory markerControllerFactory, ISerializer serializer, IEventAggregator eventAggregator)
            : base(eventAggregator)
        {
            _markerControllerFactory = markerControllerFactory;
            _serializer = serializer;
        }

        protected override INavigatorViewModelCore Navigator => _navigator;

        public void SetCommandParameters(INavigatorViewModelCore viewModel, IList<string> sequenceItems)
        {
            _navigator = viewModel;
            _sequenceItems = sequenceItems;
            _markerController = viewModel.MarkerControllers.FirstOrDefault(c =>
                c.ViewModel.ComponentsViewModel.OfType<IEditableGridComponentViewModel>().Any(e => e.IsFocused));
            _component = _markerController?.ViewModel.ComponentsViewModel.OfType<IEditableGridComponentViewModel>().First(e => e.IsFocused);
            if (_markerController != null)
            {
                // The marker itself stays selected, so the copies follow it.
                viewModel.SelectedMarkerControllers.ReplaceRange(new[] { _markerController });
            }
        }

        public override void Execute()
        {
            if (_component == null || _sequenceItems.Count == 0)
            {
                return;
            }

            if (!_textsTaken)
            {
                _previousText = _component.Model;
                _firstText = TextWith(_sequenceItems[0]);
                _textsTaken = true;
            }

            _component.Model = _firstText;
            _markerController.ViewModel.Refresh(false);
            base.Execute();
        }

        public override void Undo()
        {
            if (!_textsTaken)
            {
                return;
            }

            base.Undo();
            _component.Model = _previousText;
            _markerController.ViewModel.Refresh(false);
            Navigator.SelectedMarkerControllers.ReplaceRange(new[] { _markerController });
        }

        protected override IList<IMarkerController> CreateMarkerControllers(int insertIndex)
        {
            var key = ((IGridComponentSettings)_component.Settings).Id;
            var controllers = new List<IMarkerController>();
            foreach (var item in _sequenceItems.Skip(1))
            {
                var marker = MarkerCopies.CopyOf(_markerController);
                var text = TextWith(item);
                MarkerCopies.SetText(_serializer, marker, key, text.JoinedValue, text.Metadata);
                controllers.Add(_markerControllerFactory.CreateFor(marker, _navigator.DocumentTemplateContent, _navigator.DocumentMedia, _navigator));
            }

            return controllers;
        }

        /// <summary>
        /// The previous text of the component with the selection, or at the caret, replaced by the
        /// value. Example: "AB|C" with the caret at 2 and value "7" gives "AB7C".
        /// </summary>
        private ITextViewModel TextWith(string value)
        {
            var text = _previousText?.JoinedValue ?? string.Empty;
            var selection = _component.Selection;
            var start = selection != null && selection.Length > 0 ? selection.Start : _component.CaretIndex;
            var length = selection != null && selection.Length > 0 ? selection.Length : 0;
            start = start < 0 || start > text.Length ? text.Length : start;
            length = System.Math.Min(length, text.Length - start);
            return new TextViewModel(text.Remove(start, length).Insert(start, value)) { Id = _previousText?.Id ?? ((IGridComponentSettings)_component.Settings).Id };
        }
    }
}
