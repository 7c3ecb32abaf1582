using System.Collections.Generic;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.CompositePresentation.Services
{
    /// <summary>
    /// Makes the pages of the ribbon backstage.
    /// </summary>
    public interface IBackstageItemsFactory
    {
        /// <summary>
        /// The pages in the order of their priority.
        /// </summary>
        IEnumerable<IRibbonBackstageItemViewModel> CreateItems();
    }
}
