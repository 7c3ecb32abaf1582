using System.Globalization;
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.Core.Events;
using Ralsalor.Core.Services;

namespace Ralsalor.CompositePresentation
{
    /// <summary>
    /// The splash screen shown while the modules start: the program's version and how many modules
    /// have registered so far (the start closes it on CloseSplashScreenEvent).
    /// </summary>
    public class ExtendedSplashScreenViewModel : BindableBase
    {
        private int _registeredModules;

        public ExtendedSplashScreenViewModel(IEventAggregator eventAggregator, IRalsalorVersionService ralsalorVersionService)
        {
            Version = ralsalorVersionService.Version;
            eventAggregator.GetEvent<ModuleRegisteredEvent>().Subscribe(OnModuleRegistered);
        }

        public string Version { get; }

        public string AllRightsReserved => Properties.Resources.AllRightsReservedLabel;

        /// <summary>
        /// The label with the number of modules registered so far.
        /// </summary>
        public string Status => string.Format(CultureInfo.CurrentCulture, "{0} ({1})", Properties.Resources.InitializingModulesLabel, _registeredModules);

        private void OnModuleRegistered()
        {
            _registeredModules++;
            RaisePropertyChanged(nameof(Status));
        }
    }
}
