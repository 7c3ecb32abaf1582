/*
 * Registers the cloud module's mappers, factories, connectors, JSON converters, repairers and
 * services with the Unity container when the extension is added. Calls to RegisterSingleton share
 * one instance per container. Plain RegisterType calls build a new instance on every resolve.
 */
using Norbeza.Core.Components.Converters.Cloud;
using Norbeza.Core.Components.Services.Abstract;
using Norbeza.Core.Components.Services.Concrete;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Business.Service.Connections;
using Ralsalor.Cloud.Converters;
using Ralsalor.Cloud.Factories;
using Ralsalor.Cloud.Services;
using Unity;
using Unity.Extension;

namespace Ralsalor.Cloud.Installers
{
    public class CloudInstaller : UnityContainerExtension
    {
        protected override void Initialize()
        {
            // Both settings mappers are singletons, so every consumer resolved from this container
            // gets the same mapper instance.
            Container.RegisterSingleton<IRalsalorToCloudSettingsMapper, RalsalorToCloudSettingsMapper>();
            Container.RegisterSingleton<ICloudToRalsalorSettingsMapper, CloudToRalsalorSettingsMapper>();

            // Two factories implement one interface, so each is registered under its class name.
            // Consumers must ask by that name or resolve all of them, and renaming a class changes
            // its key.
            Container.RegisterType<IRalsalorComponentsFactory, RalsalorComponentsFactory>(nameof(RalsalorComponentsFactory));
            Container.RegisterType<IRalsalorComponentsFactory, RalsalorComponentsLegacyFactory>(nameof(RalsalorComponentsLegacyFactory));

            // The cloud and in-memory connectors share an interface and are likewise told apart
            // only by name.
            Container.RegisterType<IProjectDatabaseConnector, CloudProjectDatabaseConnector>(nameof(CloudProjectDatabaseConnector));
            Container.RegisterType<IProjectDatabaseConnector, InMemoryProjectDatabaseConnector>(nameof(InMemoryProjectDatabaseConnector));
            Container.RegisterSingleton<ICloudPingService, CloudPingService>();
            Container.RegisterSingleton<ICloudProjectManager, CloudProjectManager>();

            // Every converter is registered by name, so ResolveAll on IJsonConverter collects the
            // whole set. A new converter needs its own named line here, because Unity's ResolveAll
            // skips an unnamed registration.
            Container.RegisterType<IJsonConverter, CloudDataSourceJsonConverter>(nameof(CloudDataSourceJsonConverter));
            Container.RegisterType<IJsonConverter, CloudImageJsonConverter>(nameof(CloudImageJsonConverter));
            Container.RegisterType<IJsonConverter, CloudMarkerDataJsonConverter>(nameof(CloudMarkerDataJsonConverter));
            Container.RegisterType<IJsonConverter, CloudMarkerTemplateJsonConverter>(nameof(CloudMarkerTemplateJsonConverter));
            Container.RegisterType<IJsonConverter, CloudMarkerJsonConverter>(nameof(CloudMarkerJsonConverter));
            Container.RegisterType<IJsonConverter, CloudProjectJsonConverter>(nameof(CloudProjectJsonConverter));
            Container.RegisterType<IJsonConverter, CloudSettingsJsonConverter>(nameof(CloudSettingsJsonConverter));
            Container.RegisterType<IJsonConverter, CloudSequencePartJsonConverter>(nameof(CloudSequencePartJsonConverter));
            Container.RegisterType<IJsonConverter, CloudTextMetadataJsonConverter>(nameof(CloudTextMetadataJsonConverter));
            Container.RegisterType<IJsonConverter, CloudDocumentInfoJsonConverter>(nameof(CloudDocumentInfoJsonConverter));
            Container.RegisterType<IJsonConverter, CloudCellFeaturesJsonConverter>(nameof(CloudCellFeaturesJsonConverter));
            Container.RegisterType<IJsonConverter, CloudCellSideFeaturesJsonConverter>(nameof(CloudCellSideFeaturesJsonConverter));
            Container.RegisterType<IJsonConverter, CloudMediaSettingsJsonConverter>(nameof(CloudMediaSettingsJsonConverter));

            // The repairer is named in the same way, so more repairers can be added alongside it
            // and collected together.
            Container.RegisterType<ICloudProjectRepairer, CellFeaturesCloudProjectRepairer>(nameof(CellFeaturesCloudProjectRepairer));
            Container.RegisterType<ICloudProjectRepairService, CloudProjectRepairService>();
            // These unnamed transient registrations are the default mapping for each interface,
            // and each resolve creates a fresh object.
            Container.RegisterType<ICloudSerializer, CloudSerializer>();
            Container.RegisterType<ICloudAdapter, CloudAdapter>();
            Container.RegisterType<ICloudHttpClientService, CloudHttpClientService>();
            Container.RegisterType<ICloudFileService, CloudFileService>();
            Container.RegisterType<ICloudCompressorService, CloudCompressorService>();

            Container.RegisterType<ICloudComponentsFactory, CloudComponentsFactory>();

            Container.RegisterType<IDocumentSettingsConverter, DocumentSettingsConverter>();
            Container.RegisterType<ICloudSettingsConverter, CloudSettingsConverter>();

            Container.RegisterType<IManageProjectService, ManageProjectService>();

            Container.RegisterType<IUpdateProjectService, UpdateProjectService>();
        }
    }
}
