/*
 * Assembles the ribbon's two fixed tabs from injected group factories. Each tab method calls its
 * factories at once and hands the finished groups to the tab view model's constructor.
 */
using System.Linq;
using Ralsalor.Core.Factories;
using Ralsalor.Ribbon.ViewModels;

namespace Ralsalor.Ribbon.Factories
{
    /// <summary>
    /// Main tab: clipboard, marker set and search groups, then the groups the other modules add
    /// (IMainToolsRibbonTabGroupFactory, e.g. print); view tab: scale and program language.
    /// Each call builds new groups.
    /// </summary>
    internal class InitialRibbonTabsFactory : IInitialRibbonTabsFactory
    {
        private readonly IClipboardGroupFactory _clipboardGroupFactory;
        private readonly IMarkerSetGroupFactory _markerSetGroupFactory;
        private readonly IViewTabGroupsFactory _viewTabGroupsFactory;
        /// <summary>
        /// May be empty, and then the main tab holds only its three built-in groups; added groups
        /// follow the array's order.
        /// </summary>
        private readonly IMainToolsRibbonTabGroupFactory[] _mainToolsRibbonTabGroupFactories;

        public InitialRibbonTabsFactory(IClipboardGroupFactory clipboardGroupFactory, IMarkerSetGroupFactory markerSetGroupFactory,
            IViewTabGroupsFactory viewTabGroupsFactory, IMainToolsRibbonTabGroupFactory[] mainToolsRibbonTabGroupFactories)
        {
            _clipboardGroupFactory = clipboardGroupFactory;
            _markerSetGroupFactory = markerSetGroupFactory;
            _viewTabGroupsFactory = viewTabGroupsFactory;
            _mainToolsRibbonTabGroupFactories = mainToolsRibbonTabGroupFactories;
        }

        public IMainToolsRibbonTabViewModel CreateMainToolsTab()
        {
            // ToArray runs the Concat at once, so every additional factory is called while the tab
            // is built, and the view model gets a fixed array rather than a query that runs again
            // on each read.
            return new MainToolsRibbonTabViewModel(new[]
            {
                _clipboardGroupFactory.CreateClipboardGroup(),
                _markerSetGroupFactory.CreateMarkerSetGroup(),
                _markerSetGroupFactory.CreateSearchGroup()
            }.Concat(_mainToolsRibbonTabGroupFactories.Select(factory => factory.CreateAdditionalGroup())).ToArray());
        }

        public IViewRibbonTabViewModel CreateViewTab()
        {
            // The scale group is passed first and the language group second, the order in which
            // the view model's constructor takes them.
            return new ViewRibbonTabViewModel(
                _viewTabGroupsFactory.CreateScaleGroup(),
                _viewTabGroupsFactory.CreateProgramLanguageGroup());
        }
    }
}
