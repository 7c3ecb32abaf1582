/*
 * Unity extension that registers the ribbon's services, share dialog, new-document view models and
 * the column filter factory in the container it is added to.
 */
using Ralsalor.Core.Services;
using Ralsalor.Ribbon.Services;
using Ralsalor.Ribbon.ViewModels;
using Ralsalor.Ribbon.ViewModels.NewDocument;
using Ralsalor.Ribbon.Factories;
using Norbeza.Core.License;
using Ralsalor.Ribbon.Helpers;
using Ralsalor.Ribbon.Views;
using Unity;
using Unity.Extension;
using Unity.Lifetime;
using Norbeza.Cloud.Utilities.Services;
using Ralsalor.Cloud.Services;
using Ralsalor.Core;

namespace Ralsalor.Ribbon.Installers
{
    public class RibbonInstaller : UnityContainerExtension
    {
        protected override void Initialize()
        {
            // Types registered without a lifetime get Unity's transient default, so each resolve
            // creates a new instance.
            Container.RegisterType<IPhysicalDriveWrapper, PhysicalDriveWrapper>();
            Container.RegisterType<IPhysicalReader, PhysicalReader>();
            Container.RegisterType<IGuidConverter, GuidEncoder>();
            Container.RegisterType<ICloudAccountInfoService, CloudAccountInfoService>();
            Container.RegisterType<IShareFileModalView, ShareFileModalView>();
            Container.RegisterType<IShareFileModalViewModel, ShareFileModalViewModel>();
            Container.RegisterType<IShareCloudFileService, ShareCloudFileService>();

            // Builds the reader by hand, resolving its three dependencies from the container each
            // time the interface is resolved.
            Container.RegisterFactory<IRalsalorIdReader>(e =>
                new RalsalorIdReader(
                    e.Resolve<IRegistryReader>(),
                    e.Resolve<IGuidConverter>(),
                    e.Resolve<IPhysicalReader>()));

            // All three import steps share one interface and are told apart by registration names
            // taken from their class names.
            Container.RegisterType<INewDocumentWithExcelFileImportStepViewModel,
                NewDocumentWithExcelFileImportLoadFileStepViewModel>(
                nameof(NewDocumentWithExcelFileImportLoadFileStepViewModel));

            Container.RegisterType<INewDocumentWithExcelFileImportStepViewModel,
                NewDocumentWithExcelFileImportMappingStepViewModel>(
                nameof(NewDocumentWithExcelFileImportMappingStepViewModel));

            Container.RegisterType<INewDocumentWithExcelFileImportStepViewModel,
                NewDocumentWithExcelFileImportGroupingStepViewModel>(
                nameof(NewDocumentWithExcelFileImportGroupingStepViewModel));

            // Named singletons give one shared instance of each new-document option per container.
            Container.RegisterSingleton<INewDocumentOptionViewModel,
                NewDocumentWithMediaSelectorViewModel>(nameof(NewDocumentWithMediaSelectorViewModel));

            Container.RegisterSingleton<INewDocumentOptionViewModel,
                NewDocumentWithExcelFileImportViewModel>(nameof(NewDocumentWithExcelFileImportViewModel));
            Container.RegisterSingleton<IFilterableColumnsViewModelFactory,
                FilterableColumnsViewModelFactory>();

        }
    }
}
