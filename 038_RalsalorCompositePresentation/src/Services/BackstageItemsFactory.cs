/*
 * Builds the pages of the ribbon's backstage from factories. Each call to CreateItems calls every
 * factory and asks each additional item to make its page view model. It then sorts the ribbon's
 * own pages and the added pages together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.Factories;
using Ralsalor.Core.ViewModels;
using Ralsalor.Ribbon.ViewModels;
using Ralsalor.Ribbon.ViewModels.NewDocument;

namespace Ralsalor.CompositePresentation.Services
{
    /// <summary>
    /// The ribbon's own backstage pages (new, open, save, save as, close, advanced, license) and
    /// the pages other modules add (IAdditionalBackstageItem, e.g. print), ordered by priority. The
    /// pages are resolved when the items are made, since the modules register them.
    /// </summary>
    public class BackstageItemsFactory : IBackstageItemsFactory
    {
        /// <summary>
        /// Each page comes from a factory, so nothing is made until CreateItems is called.
        /// </summary>
        private readonly Func<INewDocumentBackstageViewModel> _newDocument;
        private readonly Func<IOpenFileBackstageViewModel> _openFile;
        private readonly Func<ISaveFileBackstageViewModel> _saveFile;
        private readonly Func<ISaveAsFileBackstageViewModel> _saveAsFile;
        private readonly Func<ICloseProjectBackstageViewModel> _closeProject;
        private readonly Func<IAdvancedBackstageViewModel> _advanced;
        private readonly Func<ILicenseBackstageViewModel> _license;
        /// <summary>
        /// The additional items are asked for at each CreateItems call, so the array holds what is
        /// registered at that time.
        /// </summary>
        private readonly Func<IAdditionalBackstageItem[]> _additionalItems;

        public BackstageItemsFactory(Func<INewDocumentBackstageViewModel> newDocument,
            Func<IOpenFileBackstageViewModel> openFile,
            Func<ISaveFileBackstageViewModel> saveFile,
            Func<ISaveAsFileBackstageViewModel> saveAsFile,
            Func<ICloseProjectBackstageViewModel> closeProject,
            Func<IAdvancedBackstageViewModel> advanced,
            Func<ILicenseBackstageViewModel> license,
            Func<IAdditionalBackstageItem[]> additionalItems)
        {
            _newDocument = newDocument;
            _openFile = openFile;
            _saveFile = saveFile;
            _saveAsFile = saveAsFile;
            _closeProject = closeProject;
            _advanced = advanced;
            _license = license;
            _additionalItems = additionalItems;
        }

        public IEnumerable<IRibbonBackstageItemViewModel> CreateItems()
        {
            // The ribbon's own pages go in first, in this order, before the added ones.
            var items = new List<IRibbonBackstageItemViewModel>
            {
                _newDocument(),
                _openFile(),
                _saveFile(),
                _saveAsFile(),
                _closeProject(),
                _advanced(),
                _license()
            };
            // Each additional item makes its own page view model.
            items.AddRange(_additionalItems().Select(item => item.CreateBackstageItemViewModel()));

            // OrderBy keeps the list order for equal priorities, so if save and an added print
            // page share a priority, save comes first. ToList sorts once, so enumerating the
            // result again does not sort it again.
            return items.OrderBy(item => item.Priority).ToList();
        }
    }
}
