/*
 * Joins the T-series device module and the T2000 module in one Unity container, with in-memory
 * doubles for the USB bus, registry, settings and file dialog. The tests drive the T2000 device
 * manager through detection, status reads, printing, memory backup and restore, and the refusal of
 * a device from another region. PlugIn plugs a new printer double onto the class's shared bus and
 * builds a fresh container around it. Manager resolves the manager registered under the T2000
 * printer code. Results are checked through what the printer double printed or received and
 * through the backup file written to the temp folder.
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
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.Printers.T2000.Services;
using Ralsalor.Printers.TSeries.Enums;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.TSeriesDevices;
using Ralsalor.Printing.TSeriesDevices.Model;
using Ralsalor.Printing.TSeriesDevices.Services;
using Ralsalor.Printing.TSeriesDevices.T2000;
using Ralsalor.Printing.TSeriesDevices.T2000.Models;
using Ralsalor.Printing.TSeriesDevices.T2000.Services;
using Ralsalor.Printing.Usb;
using TSeriesDevice;
using Xunit;
using static Ralsalor.Tests.TSeriesDoubles;

namespace Ralsalor.Tests.P019
{
    /// <summary>
    /// The T2000 module and the T-series module (003) in one container, as the program joins them,
    /// with a stand-in T2000 on the stand-in USB bus.
    /// </summary>
    public class T2000DeviceTests
    {
        /// <summary>
        /// Runs once, before the class is first used, so the scheme is registered before any
        /// container resolves the templates.
        /// </summary>
        static T2000DeviceTests()
        {
            // WPF registers the pack scheme when it loads; 003's module names its templates by a
            // pack URI. The packaging helper registers it as WPF does.
            _ = System.IO.Packaging.PackUriHelper.UriSchemePack;
        }

        /// <summary>
        /// xUnit builds a new instance of the class for each test, so each test starts with an
        /// empty bus. The bus is registered both as the file access wrapper and as the device
        /// searcher.
        /// </summary>
        private readonly StandInUsbBus _bus = new StandInUsbBus();
        /// <summary>
        /// Holds the file name that the backup service writes to and reads from, which the backup
        /// test sets.
        /// </summary>
        private readonly Interaction _interaction = new Interaction();

        /// <summary>
        /// printerServerUrl is the address the settings hand out as the printer server; only the
        /// region test passes its own server.
        /// </summary>
        private (StandInTSeriesPrinter, IContainerExtension) PlugIn(string countryCode, string printerServerUrl = "http://127.0.0.1:1/")
        {
            // The serial SN02, the code 50, the country code and 1500 come back in the device
            // details and in the region report.
            var printer = new StandInTSeriesPrinter("10ae", "6002", "SN02", 50, countryCode, 1500);
            _bus.Plug(printer);
            var container = new UnityContainerExtension();
            var events = new EventAggregator();
            container.RegisterInstance<IEventAggregator>(events);
            container.RegisterInstance<INativeFileAccessWrapper>(_bus);
            container.RegisterInstance<IDeviceSearcher>(_bus);
            container.RegisterInstance<ITaskFactoryWrapper>(new Tasks());
            container.Register<IPrinterConnectorTaskManagerService, PrinterConnectorTaskManagerService>();
            container.RegisterInstance<ILog>(LogManager.GetLogger(typeof(T2000DeviceTests)));
            container.Register<IWebClientWrapper, WebClientWrapper>();
            container.RegisterInstance<IRegistryReader>(new Registry());
            container.RegisterInstance<IApplicationSettingsWrapper>(new Settings(printerServerUrl));
            container.Register<IFileWrapper, FileWrapper>();
            container.RegisterInstance<IInteractionViewModel>(_interaction);
            container.RegisterInstance<IMediaRepository>(null);
            container.RegisterSingleton<ISerializationMappings, SerializationMappings>();
            container.RegisterSingleton<ISerializer, Serializer>();
            // Both modules register into the container that already holds the registrations above,
            // so the T2000 manager resolves with them.
            new RalsalorDevicesModule(new Merges(), events).RegisterTypes(container);
            new T2000DevicesModule(events, new Merges()).RegisterTypes(container);
            return (printer, container);
        }

        /// <summary>
        /// Device managers are registered by name, and the T2000 one is keyed by the enum's name.
        /// </summary>
        private static IDeviceManager Manager(IContainerProvider container) => container.Resolve<IDeviceManager>(PrintersCodes.T2000.ToString());

        [Fact]
        public async Task FindsAT2000AndReadsItsDetailsAndTheStatusFrame()
        {
            var (printer, container) = PlugIn("HT");
            var manager = Manager(container);

            // FindDevices gives one task per device found; the single plugged printer gives one,
            // which must be T2000DeviceDetails.
            var details = Assert.IsType<T2000DeviceDetails>(await manager.FindDevices().Tasks.Single());
            // One tuple comparison checks all five fields; the code 50 and ROM version 1500 are
            // the values the printer was built with.
            Assert.Equal((PrintersCodes.T2000, 50, "Маркер-2000TSB", "Маркер-2000TSB", 1500), (details.DeviceId, details.DeviceCode, details.Name, details.ModelName, details.RomVersion));
            Assert.Equal(printer.StorageFree, details.MemorySpace.StorageFree);
            Assert.True(manager.IsSupported(details.Connector));

            var status = await manager.GetPrinterStatus(details.Connector);
            // A newly plugged printer reports neither printing nor error.
            Assert.False(status.IsPrinting || status.IsError);
            // Setting the printer's error byte to CoverOpen makes the next status read report an
            // error.
            printer.Error = (byte)ErrorCode.CoverOpen;
            Assert.True((await manager.GetPrinterStatus(details.Connector)).IsError);
        }

        [Fact]
        public async Task PrintsTwoMarkersWithCopiesUntilThePrinterReportsDone_AFailedSendEndsTheJob()
        {
            var (printer, container) = PlugIn("HT");
            var manager = Manager(container);
            var details = await manager.FindDevices().Tasks.Single();
            var device = manager.CreateDeviceViewModel(details);
            var native = container.Resolve<IPrinterNativeCommandsService>();
            var commands = container.Resolve<IT2000PrintingCommandsService>();

            // One batch as the printing service lays it out: delete all, marker A twice, marker B
            // once, each closed by a new page, then the print command for two document copies.
            var batch = native.DeleteAllCommand
                .Concat(commands.CreateLinesDataCommandSet(2, "A1", "A2")).Concat(native.NewPageCommand)
                .Concat(commands.CreateLinesDataCommandSet(1, "B1", "B2")).Concat(native.NewPageCommand)
                .Concat(native.PrintCommand("PO-01", 1, 2)).ToList();
            // Each call builds a fresh status for the same one-batch job with BatchNumber -1, so
            // the run after unplugging starts where the first did.
            IPrintStepStatus NewJob() => new RalsalorPrintStepStatus(new PrintCommandResult(new[] { new PrinterCommandsSet(batch) }, 0)) { BatchNumber = -1 };

            var status = NewJob();
            var steps = 0;
            // DoPrint advances the job by one step and returns the status for the next call; the
            // cap of 20 steps ends the loop if Finished never becomes true.
            while (!status.Finished && steps++ < 20)
            {
                status = await manager.DoPrint(details.Connector, status, device);
            }

            // steps > 2 shows the job needed several DoPrint calls before the printer reported it
            // done.
            Assert.True(status.Finished && status.IsSucceeded && steps > 2);
            // Two document copies of A, A, B give six markers in order, each printed as its two
            // lines.
            Assert.Equal(new[] { "A", "A", "B", "A", "A", "B" }.Select(x => new[] { x + "1", x + "2" }), printer.Printed);

            // With the printer unplugged, sending fails, and the job ends finished but not
            // succeeded.
            _bus.Unplug(printer);
            status = await manager.DoPrint(details.Connector, NewJob(), device);
            Assert.True(status.Finished && !status.IsSucceeded);
        }

        [Fact]
        public async Task BacksUpPrinterMemoryToAPbakFileAndRestoresIt_AFileWithAWrongChecksumIsRefused()
        {
            var (printer, container) = PlugIn("HT");
            var manager = Manager(container);
            var device = manager.CreateDeviceViewModel(await manager.FindDevices().Tasks.Single());
            var service = container.Resolve<IRalsalorBackupService>();
            // A GUID file name keeps runs apart, and the finally block deletes the file.
            _interaction.FileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pbak");
            try
            {
                var backup = await service.BackupAsync(device);
                Assert.True(backup.Success, backup.Error);
                var file = File.ReadAllBytes(_interaction.FileName);
                // T2000 prefix, 21-byte header, 2112 pages of 8 + 1024 bytes; page 7 holds 7s.
                Assert.Equal(new byte[] { 0x12, 0x6B, 0xFF, (byte)'P', (byte)'T', (byte)'2', (byte)'0', 0x0A }, file.Take(8));
                // 8 + 21 + 2112 * 1032 = 2,179,613 bytes: the prefix, the header, then each page
                // as 8 bytes followed by 1024 data bytes.
                Assert.Equal(8 + 21 + 2112 * 1032, file.Length);
                // Page 7's data starts at 29 + 7 * 1032 + 8 = 7261.
                Assert.All(file.Skip(29 + 7 * 1032 + 8).Take(1024), x => Assert.Equal(7, x));

                var restore = await service.RestoreAsync(device);
                Assert.True(restore.Success, restore.Error);
                // Page writes are the received commands whose second byte is 'r'; the restore
                // sends one for each of the 2112 pages.
                var writes = printer.Received.Where(x => x[1] == (byte)'r').ToList();
                Assert.Equal(2112, writes.Count);
                // Each write carries the page data after 4 leading bytes, so write 7 holds exactly
                // the data of page 7 in the file.
                Assert.Equal(file.Skip(29 + 7 * 1032 + 8).Take(1024), writes[7].Skip(4));

                // Offset 37 is the first data byte of page 0; inverting it breaks the checksum
                // while the file length stays correct.
                file[29 + 8] ^= 0xFF;
                File.WriteAllBytes(_interaction.FileName, file);
                var refused = await service.RestoreAsync(device);
                Assert.Equal(Ralsalor.Printing.TSeriesDevices.Properties.Resources.BackupServiceInvalidBackupFile, refused.Error);
                // The count is still 2112, so the refused file sent no page to the printer.
                Assert.Equal(2112, printer.Received.Count(x => x[1] == (byte)'r'));
            }
            finally
            {
                File.Delete(_interaction.FileName);
            }
        }

        [Fact]
        public async Task ADeviceOfAnotherRegionIsRefusedAndReportedOnce()
        {
            using (var server = new ReportServer())
            {
                // The printer reports country code TW, and this device is expected to be refused.
                var (_, container) = PlugIn("TW", server.Address);
                var manager = Manager(container);

                Assert.Null(await manager.FindDevices().Tasks.Single());
                // The second search refuses the device again, but the single recorded body shows
                // it was reported only once.
                Assert.Null(await manager.FindDevices().Tasks.Single());

                // The report carries the serial number, the device type 24578 (the decimal form of
                // hex 6002), and the code, region and ROM version joined by semicolons.
                Assert.Equal(new[] { "LimbusPartNumber=6f9619ff-8b86-d011-b42d-00c04fc964ff&DeviceType=24578&SerialNumber=SN02&BaseName=50;TW;1500;" }, server.Bodies);
            }
        }
    }
}
