/*
 * Reads the version once when constructed and starts with an empty page list. The factory fills
 * that list when ModulesInitializedEvent is published, so pages that modules register after the
 * shell is built still appear.
 */
using System.Collections.ObjectModel;
using Prism.Events;
using Ralsalor.CompositePresentation.Services;
using Ralsalor.Core.Events;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Ribbon.ViewModels;

namespace Ralsalor.CompositePresentation
{
    /// <summary>
    /// The backstage of the shell's ribbon: its pages, filled once every module has registered
    /// them, and the program's version.
    /// </summary>
    public class RibbonBackstageViewModel : IRibbonBackstageViewModel
    {
        public RibbonBackstageViewModel(IBackstageItemsFactory backstageItemsFactory, IRalsalorVersionService ralsalorVersionService, IEventAggregator eventAggregator)
        {
            AppVersion = ralsalorVersionService.Version;
            Items = new ObservableCollection<IRibbonBackstageItemViewModel>();

            // The true argument keeps a strong reference to the handler. Each publication of the
            // event appends another full set of pages, and nothing is cleared first.
            eventAggregator.GetEvent<ModulesInitializedEvent>().Subscribe(_ =>
            {
                foreach (var item in backstageItemsFactory.CreateItems())
                {
                    Items.Add(item);
                }
            }, true);
        }

        public ObservableCollection<IRibbonBackstageItemViewModel> Items { get; }

        public string AppVersion { get; }
    }
}
