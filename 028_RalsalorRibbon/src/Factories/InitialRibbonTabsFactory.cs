using Ralsalor.Ribbon.ViewModels;

namespace Ralsalor.Ribbon.Factories
{
    /// <summary>
    /// Main tab: clipboard, marker set and search groups; view tab: scale and program language.
    /// Each call builds new groups.
    /// </summary>
    internal class InitialRibbonTabsFactory : IInitialRibbonTabsFactory
    {
        private readonly IClipboardGroupFactory _clipboardGroupFactory;
        private readonly IMarkerSetGroupFactory _markerSetGroupFactory;
        private readonly IViewTabGroupsFactory _viewTabGroupsFactory;

        public InitialRibbonTabsFactory(IClipboardGroupFactory clipboardGroupFactory, IMarkerSetGroupFactory markerSetGroupFactory,
            IViewTabGroupsFactory viewTabGroupsFactory)
        {
            _clipboardGroupFactory = clipboardGroupFactory;
            _markerSetGroupFactory = markerSetGroupFactory;
            _viewTabGroupsFactory = viewTabGroupsFactory;
        }

        public IMainToolsRibbonTabViewModel CreateMainToolsTab()
        {
            return new MainToolsRibbonTabViewModel(
                _clipboardGroupFactory.CreateClipboardGroup(),
                _markerSetGroupFactory.CreateMarkerSetGroup(),
                _markerSetGroupFactory.CreateSearchGroup());
        }

        public IViewRibbonTabViewModel CreateViewTab()
        {
            return new ViewRibbonTabViewModel(
                _viewTabGroupsFactory.CreateScaleGroup(),
                _viewTabGroupsFactory.CreateProgramLanguageGroup());
        }
    }
}
