/*
 * Sets up the WPF composite application using Prism's Unity bootstrapper, whose Run sequence calls
 * the overrides below. The constructor records the install directory in AppDomain data and creates
 * a per-user folder. The container gets an installer extension, and the catalog lists fourteen
 * modules by assembly-qualified name. Telerik docking and backstage controls get region adapters,
 * and the resolved shell becomes the shown main window. Module start first makes sure a license
 * stamp file exists and registers its LocalId and a start timestamp, then publishes events once
 * every module has initialized.
 */
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using System.Security.Cryptography;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.UnityExtensions;
using Microsoft.Practices.Unity;
using Ralsalor.CompositePresentation.Installers;
using Ralsalor.CompositePresentation.RegionAdapters;
using Microsoft.Practices.Prism.Modularity;
using Ralsalor.DataImport;
using Ralsalor.Markers;
using Ralsalor.Markers.Single;
using Ralsalor.Printing.GridReliant;
using Ralsalor.Printing.GridReliant.Thermo;
using Ralsalor.Printing.MkSeriesDevices;
using Ralsalor.Printing.LaserPrinters;
using Ralsalor.Printing.ZebraSeriesDevices;
using Ralsalor.NavigatorPane;
using Ralsalor.ProjectExplorerPane;
using Ralsalor.PrintersPane;
using Ralsalor.PropertiesPane;
using Ralsalor.Printing;
using Microsoft.Practices.Prism.Regions;
using System;
using Telerik.Windows.Controls;
using Ralsalor.Ribbon;
using Ralsalor.Core;
using Ralsalor.Core.Helpers;
using System.IO;
using Ralsalor.Business.Controller;
using Ralsalor.Core.Events;
using Ralsalor.Business.Events;
using Microsoft.Practices.Prism.Events;

namespace Ralsalor.CompositePresentation
{
    public class Bootstrapper : UnityBootstrapper
    {
        public Bootstrapper()
        {
            // GetDirectoryName strips the file name from this assembly's location, and other code
            // in the domain can read the result back with AppDomain.GetData("InstallPath").
            string executingAssemblyPath = Path.GetDirectoryName(typeof(Bootstrapper).Assembly.Location);
            AppDomain.CurrentDomain.SetData("InstallPath", executingAssemblyPath);

            // CreateDirectory does not fail when the folder already exists, so it can run on every
            // start.
            Directory.CreateDirectory(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Norbeza"));
        }

        protected override DependencyObject CreateShell()
        {
            // Resolving through the container lets the shell's constructor dependencies be
            // injected.
            return Container.Resolve<ShellView>();
        }

        protected override void InitializeShell()
        {
            base.InitializeShell();
            // The shell is cast to Window, so a non-Window shell throws InvalidCastException here.
            Application.Current.MainWindow = (Window)Shell;
            Application.Current.MainWindow.Show();
        }

        protected override ILoggerFacade CreateLogger()
        {
            return new Log4NetLogger();
        }

        protected override void ConfigureModuleCatalog()
        {
            base.ConfigureModuleCatalog();

            // Each module is identified by its type name and located by its assembly-qualified
            // type string.
            ModuleCatalog.AddModule(new ModuleInfo(typeof(DataImportModule).Name, typeof(DataImportModule).AssemblyQualifiedName));
            ModuleCatalog.AddModule(new ModuleInfo(typeof(SingleSidedMarkersModule).Name, typeof(SingleSidedMarkersModule).AssemblyQualifiedName));
            ModuleCatalog.AddModule(new ModuleInfo(typeof(MarkersModule).Name, typeof(MarkersModule).AssemblyQualifiedName));
            ModuleCatalog.AddModule(new ModuleInfo(typeof(GridReliantModule).Name, typeof(GridReliantModule).AssemblyQualifiedName));
            ModuleCatalog.AddModule(new ModuleInfo(typeof(GridReliantThermoModule).Name, typeof(GridReliantThermoModule).AssemblyQualifiedName));
            ModuleCatalog.AddModule(new ModuleInfo(typeof(MkDeviceModule).Name, typeof(MkDeviceModule).AssemblyQualifiedName));
            ModuleCatalog.AddModule(new ModuleInfo(typeof(LaserPrinterModule).Name, typeof(LaserPrinterModule).AssemblyQualifiedName));
            ModuleCatalog.AddModule(new ModuleInfo(typeof(ZebraSeriesModule).Name, typeof(ZebraSeriesModule).AssemblyQualifiedName));
            ModuleCatalog.AddModule(new ModuleInfo(typeof(NavigatorPaneModule).Name, typeof(NavigatorPaneModule).AssemblyQualifiedName));
            ModuleCatalog.AddModule(new ModuleInfo(typeof(ProjectExplorerPaneModule).Name, typeof(ProjectExplorerPaneModule).AssemblyQualifiedName));
            ModuleCatalog.AddModule(new ModuleInfo(typeof(PrintersPaneModule).Name, typeof(PrintersPaneModule).AssemblyQualifiedName));
            ModuleCatalog.AddModule(new ModuleInfo(typeof(PropertiesPaneModule).Name, typeof(PropertiesPaneModule).AssemblyQualifiedName));
            ModuleCatalog.AddModule(new ModuleInfo(typeof(PrintingModule).Name, typeof(PrintingModule).AssemblyQualifiedName));
            ModuleCatalog.AddModule(new ModuleInfo(typeof(RibbonModule).Name, typeof(RibbonModule).AssemblyQualifiedName));
        }

        protected override RegionAdapterMappings ConfigureRegionAdapterMappings()
        {
            var mappings = base.ConfigureRegionAdapterMappings();

            Container.Resolve<IRegionBehaviorFactory>();

            // The adapters are resolved from the container so their own dependencies are injected,
            // and regions declared on these Telerik controls are handled by them.
            mappings.RegisterMapping(typeof(RadDocking), Container.Resolve<DockingRegionAdapter>());
            mappings.RegisterMapping(typeof(RadRibbonBackstage), Container.Resolve<BackstageRegionAdapter>());

            return mappings;
        }

        protected override void InitializeModules()
        {
            // The time is taken before the license check, so any wait on the machine-wide lock is
            // not counted in it.
            var timestamp = DateTime.UtcNow;
            EnsureLicenseFileStampAlreadyExists();

            // Registered before modules initialize, so any module resolving a long receives these
            // ticks.
            Container.RegisterInstance(typeof(long), timestamp.Ticks);
            base.InitializeModules();

            // Resolved after the modules, so registrations they add are available to its
            // construction.
            Container.Resolve<SolutionController>();

            var eventAggregator = Container.Resolve<IEventAggregator>();

            eventAggregator.GetEvent<ModulesInitializedEvent>().Publish(true);
            // The relative path is checked against the current working directory; the event
            // carries that name or an empty string, and ?. skips publishing when GetEvent returns
            // null.
            eventAggregator.GetEvent<ProjectOpenedEvent>()?.Publish(
                File.Exists("IntegrityUpdater.exe")
                ? "IntegrityUpdater.exe"
                : string.Empty);

            // The Properties indexer yields null for a missing key, so a start without that
            // property publishes nothing more.
            if (Application.Current?.Properties["ProjectFileOnStart"] != null)
            {
                eventAggregator.GetEvent<ProjectOpenedEvent>()?.Publish(
                    Application.Current.Properties["ProjectFileOnStart"].ToString());
            }
        }

        private void EnsureLicenseFileStampAlreadyExists()
        {
            var settingsManager = Container.Resolve<IDefaultSettingsWrapper>();
            // The parts are joined by plain concatenation; for example CommonFolder "\App" and
            // LicenseFile "\lic.xml" give "C:\ProgramData\App\lic.xml", so the settings must carry
            // their own separators.
            var commonFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + settingsManager.CommonFolder;
            var licenseFile = commonFolder + settingsManager.LicenseFile;

            // Ensure single machine access to LicenseFile
            using (var mutex = new SingleGlobalInstance())
            {
                // Convert the old file (just once when the File still not exists)
                var ralsalorFile = Path.ChangeExtension(licenseFile, Path.GetExtension(licenseFile));
                if (new FileInfo(ralsalorFile).Exists)
                {
                    var oldLicenseFile = new FileInfo(licenseFile);
                    if (oldLicenseFile.Exists)
                    {
                        oldLicenseFile.Delete();
                    }

                    File.Move(ralsalorFile, licenseFile);
                }

                // --------------- Check for the license file and its local id attribute -------
                if (Directory.Exists(commonFolder))
                {
                    // When the common folder is absent, nothing is read or written and no char[]
                    // is registered.
                    if (File.Exists(licenseFile))
                    {
                        // Load throws on malformed XML and nothing here catches it, so startup
                        // stops.
                        var document = XDocument.Load(licenseFile);

                        // Check if the root is present and carries a local id
                        if (document.Root != null
                            && document.Root.Name == "LicenseFileInitialization"
                            && document.Root.Attributes().Any(attribute => attribute.Name == "LocalId"))
                        {
                            // Only a root named LicenseFileInitialization with a LocalId attribute
                            // leads here; its Base64 text is registered as char[] for consumers to
                            // resolve.
                            var local = document.Root.Attribute("LocalId")?.Value.ToCharArray();

                            Container.RegisterInstance(typeof(char[]), local);
                        }
                    }
                    else
                    {
                        // A newly written file registers no char[] in this run; the LocalId is
                        // picked up on the next start.
                        var document = new XDocument(new XElement("LicenseFileInitialization")); // File was manually deleted or not existing
                        // The current UTC ticks become eight bytes in machine byte order and are
                        // encrypted with DPAPI at machine scope without extra entropy, so any
                        // account on this machine can decrypt them. The result is stored as
                        // Base64.
                        var startTimestampToWrite = ProtectedData.Protect(
                            BitConverter.GetBytes(DateTime.UtcNow.Ticks),
                            null,
                            DataProtectionScope.LocalMachine);
                        document.Root?.SetAttributeValue("LocalId", Convert.ToBase64String(startTimestampToWrite));

                        // CreateNew throws if the file appears meanwhile, FileShare.None blocks
                        // other readers while writing, and WriteThrough skips intermediate
                        // caching.
                        using (var fs = new FileStream(
                            path: licenseFile,
                            mode: FileMode.CreateNew,
                            access: FileAccess.Write,
                            share: FileShare.None,
                            bufferSize: 1024,
                            options: FileOptions.WriteThrough))
                        using (var w = System.Xml.XmlWriter.Create(fs))
                        {
                            // The writer is disposed before the stream, which flushes the XML into
                            // the file first.
                            document.Save(w);
                        }
                    }
                }
            }
        }

        protected override IUnityContainer CreateContainer()
        {
            var container = base.CreateContainer();
            // The extension is added before the container is returned, so its registrations exist
            // before Prism configures and resolves anything.
            container.AddNewExtension<RalsalorInstaller>();
            return container;
        }
    }
}
