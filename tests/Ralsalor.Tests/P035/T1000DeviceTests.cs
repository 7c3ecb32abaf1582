/*
 * Runs the T1000 device manager against the USB bus from TSeriesDoubles. PlugIn attaches a printer
 * with device code 26 and a given country code, then fills a Unity container with what the two
 * device modules need. It registers both modules and resolves the manager named
 * T1000DeviceManager. The tests find the printer and read its status, and they print and save
 * batches built from the native command services by calling DoPrint until the status is finished.
 * They also back up and restore printer memory through a .pbak file. A printer with country code
 * HT is refused, and one report about it reaches a local server. The printer object records what
 * it received, printed and saved, which is what the assertions read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using log4net;
using Norbeza.Infrastructure.Serializers;
using Prism.Events;
using Prism.Ioc;
using Prism.Unity;
using Ralsalor.Core;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.Printers.T1000.Services;
using Ralsalor.Printers.TSeries.Enums;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.TSeriesDevices;
using Ralsalor.Printing.TSeriesDevices.Model;
using Ralsalor.Printing.TSeriesDevices.Services;
using Ralsalor.Printing.TSeriesDevices.T1000;
using Ralsalor.Printing.TSeriesDevices.T1000.Models;
using Ralsalor.Printing.TSeriesDevices.T1000.Services;
using Ralsalor.Printing.TSeriesDevices.T1000.UsbApi;
using Ralsalor.Printing.Usb;
using TSeriesDevice;
using Xunit;
using static Ralsalor.Tests.TSeriesDoubles;

namespace Ralsalor.Tests.P035
{
    /// <summary>
    /// The T1000 module and the T-series module (003) in one container, as the program joins them,
    /// with a stand-in T1000 (device code 26) on the stand-in USB bus.
    /// </summary>
    public class T1000DeviceTests
    {
        static T1000DeviceTests()
        {
            // WPF registers the pack scheme when it loads; 003's module names its templates by a
            // pack URI. The packaging helper registers it as WPF does.
            _ = System.IO.Packaging.PackUriHelper.UriSchemePack;
        }

        /// <summary>
        /// A new bus for each test; it is registered as both the file access and the device
        /// searcher, so the manager finds exactly the printers plugged in here.
        /// </summary>
        private readonly StandInUsbBus _bus = new StandInUsbBus();
        /// <summary>
        /// Supplies the file name that the backup service writes to and restores from.
        /// </summary>
        private readonly Interaction _interaction = new Interaction();

        /// <summary>
        /// printerServerUrl defaults to port 1 on the loopback address; only the region test passes
        /// a live server's address.
        /// </summary>
        private (StandInTSeriesPrinter, IContainerExtension, IDeviceManager) PlugIn(string countryCode, string printerServerUrl = "http://127.0.0.1:1/")
        {
            // PrintQueueName is the name GetPrintersInfo and the found details report.
            var printer = new StandInTSeriesPrinter("10ae", "0024", "SN01", 26, countryCode, 102) { PrintQueueName = "T1000 queue" };
            _bus.Plug(printer);
            var container = new UnityContainerExtension();
            var events = new EventAggregator();
            container.RegisterInstance<IEventAggregator>(events);
            container.RegisterInstance<INativeFileAccessWrapper>(_bus);
            container.RegisterInstance<IDeviceSearcher>(_bus);
            container.RegisterInstance<ITaskFactoryWrapper>(new Tasks());
            container.Register<IPrinterConnectorTaskManagerService, PrinterConnectorTaskManagerService>();
            container.RegisterInstance<ILog>(LogManager.GetLogger(typeof(T1000DeviceTests)));
            container.RegisterInstance<IRegistryReader>(new Registry());
            container.RegisterInstance<IApplicationSettingsWrapper>(new Settings(printerServerUrl));
            container.Register<IFileWrapper, FileWrapper>();
            container.RegisterInstance<IInteractionViewModel>(_interaction);
            container.RegisterInstance<IMediaRepository>(null);
            container.RegisterSingleton<ISerializationMappings, SerializationMappings>();
            container.RegisterSingleton<ISerializer, Serializer>();
            // The T-series module is registered first, then the T1000 module, both on the same
            // container and aggregator.
            new RalsalorDevicesModule(new Merges(), events).RegisterTypes(container);
            new T1000DevicesModule(events, new Merges()).RegisterTypes(container);
            return (printer, container, container.Resolve<IDeviceManager>("T1000DeviceManager"));
        }

        [Fact]
        public async Task FindsAT1000AndReadsItsDetailsAndStatus_AnUnpluggedOneIsReportedRemoved()
        {
            var (printer, _, manager) = PlugIn("TW");

            Assert.Equal(new[] { ("T1000 queue", printer.DevicePath) }, manager.GetPrintersInfo().Cast<Ralsalor.Database.Core.Printing.UsbPrinterInfo>().Select(x => (x.Name, x.DevicePath)));
            // FindDevices gives one task per printer found; the details hold the free memory the
            // printer reported at discovery.
            var details = Assert.IsType<T1000DeviceDetails>(await manager.FindDevices().Tasks.Single());
            Assert.Equal((PrintersCodes.T1000, 26, "T1000 C", "T1000 queue"), (details.DeviceId, details.DeviceCode, details.ModelName, details.Name));
            Assert.Equal(printer.StorageFree, details.MemorySpace.StorageFree);
            Assert.True(manager.IsSupported(details.Connector));

            var status = await manager.GetPrinterStatus(details.Connector);
            Assert.False(status.IsPrinting || status.IsError);
            // Setting an error byte on the printer turns the next status query into an error.
            printer.Error = (byte)ErrorCode.CoverOpen;
            Assert.True((await manager.GetPrinterStatus(details.Connector)).IsError);

            // After unplugging, FindDevices reports the earlier device's unique id for removal.
            _bus.Unplug(printer);
            Assert.Equal(new[] { details.UniqId }, manager.FindDevices().UniqueIdsToRemove);
        }

        [Fact]
        public async Task PrintsTwoMarkersWithCopiesUntilThePrinterReportsDone()
        {
            var (printer, container, manager) = PlugIn("TW");
            var device = manager.CreateDeviceViewModel(await manager.FindDevices().Tasks.Single());
            var native = container.Resolve<IPrinterNativeCommandsService>();
            var commands = container.Resolve<IT1000PrintingCommandsService>();

            // One batch as the printing service lays it out: delete all, marker A twice, marker B
            // once, each closed by a new page, then the print command for two document copies.
            var batch = native.DeleteAllCommand
                .Concat(commands.CreateLinesDataCommandSet(2, "A1", "A2")).Concat(native.NewPageCommand)
                .Concat(commands.CreateLinesDataCommandSet(1, "B1", "B2")).Concat(native.NewPageCommand)
                .Concat(native.PrintCommand("PHZ20024", 1, 2)).ToList();
            // The status is passed back into DoPrint and replaced by what it returns, until it
            // reports finished.
            IPrintStepStatus status = new RalsalorPrintStepStatus(new PrintCommandResult(new[] { new PrinterCommandsSet(batch) }, 0)) { BatchNumber = -1 };

            var steps = 0;
            // At most 20 calls, so a job that never finishes ends the loop and fails the assertion
            // instead of hanging.
            while (!status.Finished && steps++ < 20)
            {
                status = await manager.DoPrint(device.Connector, status, device);
            }

            // More than two steps means finishing took several DoPrint calls, not just one.
            Assert.True(status.Finished && status.IsSucceeded && steps > 2);
            // Two document copies print the batch's A, A, B twice, each marker as its two lines.
            Assert.Equal(new[] { "A", "A", "B", "A", "A", "B" }.Select(x => new[] { x + "1", x + "2" }), printer.Printed);
        }

        [Fact]
        public async Task SavesTheMarkersInPrinterMemory_TooLittleFreeMemoryRefusesTheJob()
        {
            var (printer, container, manager) = PlugIn("TW");
            // The details found hold the free memory at discovery; the job asks the printer for it
            // again first and checks it against the expected size.
            var device = manager.CreateDeviceViewModel(await manager.FindDevices().Tasks.Single());
            // Read before the job runs; InitialStorageFree must equal it.
            var free = printer.StorageFree;
            var native = container.Resolve<IPrinterNativeCommandsService>();
            var commands = container.Resolve<IT1000PrintingCommandsService>();
            var batch = native.DeleteAllCommand.Concat(commands.CreateLinesDataCommandSet(2, "A1", "A2")).Concat(native.NewPageCommand)
                .Concat(native.SaveOnPrinter(1, "MARKERS1", 0)).ToList();

            // The printing service counts the marker, sent once with its two copies, as 2 + 2 lines
            // + 4 characters (CalculateBundleLength) and expects 4 bytes of storage to each
            // (GetProgressFactor); its settings view model (WPF Visibility) does not load here.
            const int expectedStorage = (2 + 2 + 4) * 4;
            // Each call starts a fresh status for the same batch, so the second run goes through
            // the whole memory check again.
            async Task<IPrintStepStatus> Save()
            {
                IPrintStepStatus status = new RalsalorPrintStepStatus(new PrintCommandResult(new[] { new PrinterCommandsSet(batch) }, expectedStorage)) { BatchNumber = -1 };
                for (var steps = 0; !status.Finished && steps < 20; steps++)
                {
                    status = await manager.DoPrint(device.Connector, status, device);
                }

                return status;
            }

            var saved = (RalsalorPrintStepStatus)await Save();
            Assert.True(saved.IsSucceeded && saved.InitialStorageFree == free);
            // Free memory drops by exactly the expected 32 bytes, and the file is stored under
            // 1/MARKERS1 with two items.
            Assert.Equal(free - expectedStorage, printer.StorageFree);
            Assert.Equal(new[] { "1/MARKERS1" }, printer.SavedFiles.Keys);
            Assert.Equal(2, printer.SavedFiles["1/MARKERS1"].Count);

            // Four bytes short of what the job needs.
            printer.StorageFree = expectedStorage - 4;
            var refused = await Save();
            Assert.True(refused.Finished && !refused.IsSucceeded);
            // Across both runs exactly one command with D as its second byte reached the printer.
            Assert.Single(printer.Received, x => x[1] == (byte)'D');
        }

        [Fact]
        public async Task BacksUpPrinterMemoryToAPbakFileAndRestoresIt_AFileWithAWrongChecksumIsRefused()
        {
            var (printer, container, manager) = PlugIn("TW");
            var device = manager.CreateDeviceViewModel(await manager.FindDevices().Tasks.Single());
            var service = container.Resolve<IRalsalorBackupService>();
            // The interaction hands this name to the service for both the backup and the restore;
            // the finally block deletes the file.
            _interaction.FileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pbak");
            try
            {
                var backup = await service.BackupAsync(device);
                Assert.True(backup.Success, backup.Error);
                var file = File.ReadAllBytes(_interaction.FileName);
                // Extended T1000 prefix, 21-byte header, 995 + 118 + 7552 pages of 8 + 32 bytes;
                // page 7 holds 7s.
                Assert.Equal(new byte[] { 0x12, 0x6B, 0xFF, (byte)'M', (byte)'K', (byte)'4', (byte)'0', 0x0A }, file.Take(8));
                // An 8-byte prefix and a 21-byte header, then 995 + 118 + 7552 = 8665 pages of 8 +
                // 32 = 40 bytes each.
                Assert.Equal(8 + 21 + 8665 * 40, file.Length);
                // Page 7's data starts at 29 + 7 * 40 + 8: past the prefix and header, seven
                // earlier pages, and the page's own 8 bytes.
                Assert.All(file.Skip(29 + 7 * 40 + 8).Take(32), x => Assert.Equal(7, x));

                var restore = await service.RestoreAsync(device);
                Assert.True(restore.Success, restore.Error);
                // Restore sends one command with l as its second byte per page; the eighth carries
                // page 7's 32 bytes after its first 7 bytes.
                var writes = printer.Received.Where(x => x[1] == (byte)'l').ToList();
                Assert.Equal(8665, writes.Count);
                Assert.Equal(file.Skip(29 + 7 * 40 + 8).Take(32), writes[7].Skip(7));

                // Flipping a data byte of the first page breaks the checksum. The refused restore
                // sends no page writes, so the count stays at 8665.
                file[29 + 8] ^= 0xFF;
                File.WriteAllBytes(_interaction.FileName, file);
                var refused = await service.RestoreAsync(device);
                Assert.Equal(Ralsalor.Printing.TSeriesDevices.Properties.Resources.BackupServiceInvalidBackupFile, refused.Error);
                Assert.Equal(8665, printer.Received.Count(x => x[1] == (byte)'l'));
            }
            finally
            {
                File.Delete(_interaction.FileName);
            }
        }

        [Fact]
        public async Task ADeviceOfAnotherRegionIsRefusedAndReportedOnce()
        {
            // ReportServer collects the bodies the manager posts about a refused device.
            using (var server = new ReportServer())
            {
                var (_, _, manager) = PlugIn("HT", server.Address);

                // Both searches return null for the HT printer, yet Bodies holds a single report,
                // so the second refusal is not reported again.
                Assert.Null(await manager.FindDevices().Tasks.Single());
                Assert.Null(await manager.FindDevices().Tasks.Single());

                Assert.Equal(new[] { "LimbusPartNumber=6f9619ff-8b86-d011-b42d-00c04fc964ff&DeviceType=36&SerialNumber=SN01&BaseName=26;HT;102;" }, server.Bodies);
            }
        }
    }
}
