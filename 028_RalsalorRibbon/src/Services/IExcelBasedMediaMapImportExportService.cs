/*
 * Declares Export and Import operations. Each takes the same pair of collections: Excel media
 * descriptor view models and IMedia items.
 */
using System.Collections.Generic;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Ribbon.ViewModels.NewDocument;

namespace Ralsalor.Ribbon.Services
{
    public interface IExcelBasedMediaMapImportExportService
    {
        void Export(ICollection<IExcelMediaDescriptorViewModel> descriptorsCollection, ICollection<IMedia> mediaCollection);
        void Import(ICollection<IExcelMediaDescriptorViewModel> descriptorsCollection, ICollection<IMedia> mediaCollection);
    }
}
