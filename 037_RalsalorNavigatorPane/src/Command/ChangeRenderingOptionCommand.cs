/*
 * Switches the opened document between bounded and proportional text rendering, stored as a
 * boolean on the document. Every marker is refreshed so it redraws with the new option. The option
 * is then published as a SettingsChangedEvent. Execute and Undo share Apply and differ only in the
 * value passed.
 */
using System.Linq;
using Prism.Events;
using Ralsalor.Core.Events;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Views;

namespace Ralsalor.NavigatorPane.Command
{
    /// <summary>
    /// Undoable change of how the text of the opened document is rendered: inside its bounding
    /// box (Bounded) or proportionally.
    /// </summary>
    public class ChangeRenderingOptionCommand : IChangeRenderingOptionCommand
    {
        private readonly IEventAggregator _eventAggregator;
        private INavigatorViewModelCore _navigatorViewModel;
        private RenderingOption _renderingOption;
        private RenderingOption _previousRenderingOption;

        public ChangeRenderingOptionCommand(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        public void ApplyParameters(INavigatorViewModelCore navigatorViewModelCore, RenderingOption renderingOption)
        {
            _navigatorViewModel = navigatorViewModelCore;
            _renderingOption = renderingOption;
            // The stored boolean maps back to the enum: true gives Bounded and false gives
            // Proportional. For example, a document with bounding-box rendering off undoes to
            // Proportional.
            _previousRenderingOption = navigatorViewModelCore.OpenedDocument.TextBoundingBoxRendering
                ? RenderingOption.Bounded
                : RenderingOption.Proportional;
        }

        public void Execute()
        {
            Apply(_renderingOption);
        }

        public void Undo()
        {
            Apply(_previousRenderingOption);
        }

        private void Apply(RenderingOption renderingOption)
        {
            // Every value other than Bounded stores false, so only two states exist on the
            // document.
            _navigatorViewModel.OpenedDocument.TextBoundingBoxRendering = renderingOption == RenderingOption.Bounded;
            foreach (var markerViewModel in _navigatorViewModel.MarkerControllers.Select(e => e.ViewModel).ToList())
            {
                markerViewModel.Refresh(false);
            }

            // The event carries the requested option, published after all markers have been
            // refreshed.
            _eventAggregator.GetEvent<SettingsChangedEvent<RenderingOption?>>().Publish(renderingOption);
        }
    }
}
