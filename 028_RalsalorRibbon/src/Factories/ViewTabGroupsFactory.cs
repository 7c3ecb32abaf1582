/*
 * Builds the two view-tab ribbon groups from the injected services: a scale group whose slider
 * starts at the saved MarkerScale and is given ChangeScaleCommand, and a program-language group
 * whose gallery lists SupportedLanguages, preselects the saved LanguageCode and is given
 * ChangeCultureCommand. Each call builds new view models and reads the settings at that moment.
 */
using System.Globalization;
using System.Linq;
using Prism.Events;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Wrappers;
using Ralsalor.Ribbon.Properties;
using Telerik.Windows.Controls.RibbonView;

namespace Ralsalor.Ribbon.Factories
{
    /// <summary>
    /// Scale slider starting at the saved marker scale, and a gallery of the supported program
    /// languages with the saved language selected.
    /// </summary>
    public class ViewTabGroupsFactory : IViewTabGroupsFactory
    {
        private readonly IViewCommandsService _viewCommandsService;
        private readonly IDefaultSettingsWrapper _defaultSettingsWrapper;
        private readonly IEventAggregator _eventAggregator;

        public ViewTabGroupsFactory(IViewCommandsService viewCommandsService, IDefaultSettingsWrapper defaultSettingsWrapper,
            IEventAggregator eventAggregator)
        {
            _viewCommandsService = viewCommandsService;
            _defaultSettingsWrapper = defaultSettingsWrapper;
            _eventAggregator = eventAggregator;
        }

        public RibbonGroupViewModel CreateScaleGroup()
        {
            // The starting scale is read from the settings on each call, so a group built later
            // starts at whatever MarkerScale holds then.
            var slider = new RibbonSliderButtonViewModel(Resources.ScaleGroupName, ButtonSize.Large, SymbolCode.Scale,
                _defaultSettingsWrapper.MarkerScale, _viewCommandsService.ChangeScaleCommand);

            return new RibbonGroupViewModel(Resources.ScaleGroupName, SymbolCode.Scale, slider);
        }

        public RibbonGroupViewModel CreateProgramLanguageGroup()
        {
            // Each language's two-letter code is passed twice, once as the value the selection
            // below compares as CommandParameter. The symbol name is LanguageFormat filled with
            // that code under the invariant culture, so it does not vary with the current culture.
            var items = _defaultSettingsWrapper.SupportedLanguages
                .Select(e => new RibbonGalleryItemViewModel<string>(e.LocalizedName, e.TwoLetterCode,
                    string.Format(CultureInfo.InvariantCulture, SymbolCode.LanguageFormat, e.TwoLetterCode), e.TwoLetterCode))
                .ToArray();

            // No match for the saved language leaves the gallery without a selection.
            var selected = items.Select((e, i) => new { e, i }).FirstOrDefault(e => e.e.CommandParameter == _defaultSettingsWrapper.LanguageCode);
            // The items are paired with their positions to find the index. For example, with items
            // en, de, fr and a saved code de, selected.i is 1. With no match, selected is null and
            // -1 is passed.
            var gallery = new RibbonGalleryButtonViewModel<string>(300, selected?.i ?? -1, _viewCommandsService.ChangeCultureCommand,
                _eventAggregator, SymbolCode.Language, Resources.RibbonProgramLanguageGallery, items);

            return new RibbonGroupViewModel(Resources.RibbonProgramLanguageGroup, SymbolCode.Language, gallery);
        }
    }
}
