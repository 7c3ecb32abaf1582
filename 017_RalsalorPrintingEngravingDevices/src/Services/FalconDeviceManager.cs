/*
 * Discovers laser engraving devices over USB, pairs them with registry serial port entries and
 * runs print jobs on them one batch at a time. FindDevices drops disabled devices, starts a
 * details task for each device that has a registry entry, and reports devices that vanished since
 * the previous call. It keeps the previously found paths in instance state, so each call depends
 * on the one before it. InitPrint builds all batches into a FalconPrintStepStatus, and DoPrint is
 * then called repeatedly with that status, running one step through RunPrintStep. Each step checks
 * the device and its authorization, sends a device information query ahead of the batch commands,
 * and updates the batch counter and the finished and success flags from the replies.
 */
using System ;
using System.Collections.Concurrent ;
using System.Collections.Generic ;
using System.Globalization ;
using System.Linq ;
using System.Threading ;
using System.Threading.Tasks ;
using Ralsalor.Core ;
using Ralsalor.Core.Enums ;
using Ralsalor.Core.Interaction ;
using Ralsalor.Core.Printing ;
using Ralsalor.Core.Services ;
using Ralsalor.Core.Wrappers ;
using Ralsalor.Database.Core.Printing ;
using Ralsalor.Database.Core.Services ;
using Ralsalor.Domain.Entities ;
using Ralsalor.Domain.Entities.AppSettings ;
using Ralsalor.Domain.Interfaces.AppSettings ;
using Ralsalor.Printing.EngravingDevices.Api ;
using Ralsalor.Printing.EngravingDevices.Api.Builders ;
using Ralsalor.Printing.EngravingDevices.Model ;
using Ralsalor.Printing.EngravingDevices.Properties ;
using Ralsalor.Printing.EngravingDevices.ViewModel ;
using Ralsalor.Printing.Events ;
using Ralsalor.Printing.Services ;
using Ralsalor.Printing.Usb ;
using Prism.Events ;

namespace Ralsalor.Printing.EngravingDevices.Services
{
    /// <summary>
    /// Handles connectors that implement IFalconConnector and documents whose DeviceId equals
    /// PrintersCodes.Falcon. Dispose does nothing, so no resources are released when the manager is
    /// disposed.
    /// </summary>
    public class FalconDeviceManager : IDeviceManager, IDisposable
    {
        private readonly IRegistryReader               _registryReader ;
        private readonly IFalconDetailsBuilder         _falconDetailsBuilder ;
        private readonly IFalconNativeCommandService   iy ;
        private readonly IFalconPrintingService        _falconPrintingService ;
        private readonly IDeviceSearcher               _deviceSearcher ;
        private readonly IMediaRepository              _mediaRepository ;
        private readonly Func < IFalconPrintDialogPrinterSettings >     _createPrintDialogPrinterSettings ;
        private readonly ITaskFactoryWrapper           _taskFactoryWrapper ;
        private readonly ILoggerFacade                 je ;
        private readonly IFalconConnectorCommandBuilder jf ;
        private readonly IDisabledPrintersSettingsManager _disabledPrintersSettingsManager ;
        private readonly IDeviceAuthorizationService   jh ;

        /// <summary>
        /// Holds the Id of each connector that a DoPrint call is currently working on. The byte
        /// value is always 0 and is never read. TryAdd is atomic, so two steps cannot use the same
        /// connector at once, even when they come from different status objects.
        /// </summary>
        private readonly ConcurrentDictionary < Guid, byte > _reservedConnectorIds =
            new ConcurrentDictionary < Guid, byte >() ;

        private readonly IEventAggregator _eventAggregator ;
        /// <summary>
        /// Holds the device paths from the last FindDevices call. A path found then but missing now
        /// is reported for removal.
        /// </summary>
        private          IList< string >  _previousDevicePaths ;
        /// <summary>
        /// Filled from settings on every FindDevices call. These values are compared with each
        /// device's UsbDeviceSerial, not with its DevicePath.
        /// </summary>
        private          IList< string >  _disabledDevicePaths ;

        public FalconDeviceManager(
                                                                IRegistryReader
                                                                registryReader,
                                                                IFalconDetailsBuilder
                                                                falconDetailsBuilder,
                                                                IFalconNativeCommandService
                                                                falconNativeCommandService,
                                                                IDeviceSearcher
                                                                deviceSearcher,
                                                                IMediaRepository
                                                                mediaRepository,
                                                                Func < IFalconPrintDialogPrinterSettings
                                                                >
                                                                createPrintDialogPrinterSettings,
                                                                IFalconPrintingService
                                                                falconPrintingService,
                                                                ITaskFactoryWrapper
                                                                taskFactoryWrapper,
                                                                ILoggerFacade
                                                                loggerFacade,
                                                                IFalconConnectorCommandBuilder
                                                                falconConnectorCommandBuilder,
                                                                IDisabledPrintersSettingsManager
                                                                disabledPrintersSettingsManager,
                                                           IDeviceAuthorizationService deviceAuthorizationService,
                                                                IEventAggregator
                                                                eventAggregator )
        {
            _deviceSearcher         = deviceSearcher ;
            _mediaRepository         = mediaRepository ;
            _createPrintDialogPrinterSettings         = createPrintDialogPrinterSettings ;
            _falconPrintingService         = falconPrintingService ;
            _taskFactoryWrapper         = taskFactoryWrapper ;
            je         = loggerFacade ;
            jf         = falconConnectorCommandBuilder ;
            _disabledPrintersSettingsManager         = disabledPrintersSettingsManager ;
            _registryReader         = registryReader ;
            _falconDetailsBuilder         = falconDetailsBuilder ;
            iy         = falconNativeCommandService ;
            // Only these two dependencies are null-checked. The others are stored as given, and a
            // null one fails only when it is first used.
            jh         = deviceAuthorizationService ?? throw new ArgumentNullException ( nameof ( deviceAuthorizationService ) ) ;
            _eventAggregator         = eventAggregator ?? throw new ArgumentNullException ( nameof ( eventAggregator ) ) ;
            // Starts empty, so the first FindDevices call has nothing to report as removed.
            _previousDevicePaths         = new List < string > ( ) ;
        }

        /// <inheritdoc />
        public void Dispose ( )
        {
        }

        #region Implementation of IDeviceManager

        /// <inheritdoc />
        public int MaxCopiesLimit => 999 ;

        /// <summary>
        /// Returns one UsbPrinterInfo for each laser device found. It uses the searcher's engraver
        /// name as the display name and the USB serial as the identifier. No registry or
        /// disabled-device filtering happens here, unlike FindDevices.
        /// </summary>
        public IList < IPrinterInfo > GetPrintersInfo ( )
        {
            List < IPrinterInfo > result = new List < IPrinterInfo > ( ) ;

            foreach ( DeviceSearchResult device in _deviceSearcher.SearchDevices ( DeviceTypes
                                                                         .Laser ) )
            {
                // A device whose serial contains this resource string is left out of the list
                // entirely.
                if ( device.UsbDeviceSerial.Contains ( Resources
                                                          .CommandsCanParseLaserProgramVersion2 ) )
                {
                    continue ;
                }

                string enGraverName =
                    _deviceSearcher.GetEngraverNameFor ( device.UsbVendorId , device.UsbProductId , device.UsbDeviceSerial ) ;

                result.Add ( new UsbPrinterInfo ( enGraverName ,
                                                  device.UsbDeviceSerial ,
                                                  true ) ) ;
            }

            return result ;
        }

        /// <inheritdoc />
        public IFindDevicesResult FindDevices ( )
        {
            // The disabled list is read again on every call, so a setting change takes effect on
            // the next search.
            this._disabledDevicePaths = this._disabledPrintersSettingsManager.GetDisabledPrinters ( )
                               .Select ( x => x.DevicePath )
                               .ToList ( ) ;

            List < Task < IDeviceDetails > > tasks   =
                new List < Task < IDeviceDetails > > ( ) ;
            List < int >                     uniqIds = new List < int > ( ) ;

            IList < DeviceSearchResult >     devices =
                _deviceSearcher.SearchDevices ( DeviceTypes.Laser ) ;

            Dictionary < string , string > ports =
                _registryReader.GetRegistryDeviceSerialPort ( ) ;

            foreach ( string disabledDevicePath in this._disabledDevicePaths )
            {
                // Each disabled entry removes at most the first device whose serial matches it
                // exactly, with a case-sensitive comparison. The removal happens before
                // foundDevicePaths is built. So a device that was found last time and is disabled
                // now is reported for removal on this call.
                devices.Remove ( devices.FirstOrDefault ( d => d.UsbDeviceSerial.Equals ( disabledDevicePath ) ) ) ;
            }

            foreach ( DeviceSearchResult device in devices )
            {
                // Picks the first registry pair whose value contains the USB serial, ignoring
                // case. For example, serial "ab12" matches a value holding "...AB12...". If
                // several values contain it, the order in which the dictionary enumerates them
                // decides which one is used.
                var registeredDeviceSerialPortPair =
                    ports.FirstOrDefault ( p =>
                                               p.Value.IndexOf ( device.UsbDeviceSerial ,
                                                                 StringComparison
                                                                    .InvariantCultureIgnoreCase ) >=
                                               0 ) ;

                // When nothing matches, FirstOrDefault on a dictionary returns a default pair with
                // a null Key. Such a device gets no details task, but its path still goes into
                // foundDevicePaths, so it is not reported as removed.
                if ( registeredDeviceSerialPortPair.Key == null )
                {
                    continue ;
                }

                // The pair's value goes first, the device code is fixed at 0, and the pair's key
                // goes last.
                Task < IDeviceDetails > deviceDetailsTask =
                    _falconDetailsBuilder.GetDeviceDetails ( registeredDeviceSerialPortPair.Value ,
                                          0 ,
                                          registeredDeviceSerialPortPair.Key ) ;

                tasks.Add ( deviceDetailsTask ) ;
            }

            IList < string > foundDevicePaths = devices
                                               .Select ( d => d.DevicePath )
                                               .ToList ( ) ;

            // Paths found in the previous search but not in this one are reported as unique ids to
            // remove. Updating _previousDevicePaths afterward makes each removal reported only once.
            foreach ( string connectedDevicePath in this._previousDevicePaths )
            {
                if ( ! foundDevicePaths.Contains ( connectedDevicePath ) )
                {
                    // EndFailedJob uses the same CreateUniqueId derivation from the device path,
                    // so both removal and invalidation refer to the same ids.
                    int connectedDeviceUniqueId = FalconDeviceDetails
                                                 .CreateUniqueId ( connectedDevicePath ) ;

                    uniqIds.Add ( connectedDeviceUniqueId ) ;
                }
            }

            // The list is replaced as a whole, not merged. The next call therefore compares only
            // against this search.
            this._previousDevicePaths = foundDevicePaths ;

            // Drops null entries, for a builder that returned no task, so callers receive only
            // real tasks.
            tasks.RemoveAll ( t => t == null ) ;

            return new FindDevicesResult
                   {
                       Tasks = tasks ,
                       UniqueIdsToRemove = uniqIds ,
                   } ;
        }

        /// <inheritdoc />
        public Task < IPrinterStatus > GetPrinterStatus ( 
                                                          IPrinterConnector
                                                             connector )
        {
            // Sends a status command and reads back its ReadAmount bytes. The continuation turns
            // the reply into a status, or into null on any problem.
            IPrinterConnectorCommand statusCommand =
                this.jf.BuildStatusCommand ( ) ;

            return this._taskFactoryWrapper
                      .CreateTaskContinuation ( connector
                                               .SendAndRead ( statusCommand
                                                                 .Buffer ,
                                                              statusCommand
                                                                 .ReadAmount ) ,
                                                t =>
                                                {
                                                    // A missing task, a fault, a cancellation or a null
                                                    // reply each end in a null status. Only a fault or a
                                                    // cancellation can also lead to a disconnect.
                                                    if ( ( t == null ) ||
                                                         t.IsFaulted ||
                                                         t.IsCanceled ||
                                                         ( t.Result == null ) )
                                                    {
                                                        // Only the last inner exception is logged, together
                                                        // with its own inner message when there is one.
                                                        Exception ex = t
                                                                      ?.Exception
                                                                      ?.InnerExceptions
                                                                      ?.LastOrDefault ( ) ;

                                                        if ( ex != null )
                                                        {
                                                            this.je.Warn ( string
                                                                              .Format ( CultureInfo
                                                                                           .CurrentCulture ,
                                                                                        Resources
                                                                                           .DeviceStatusWarnFormat ,
                                                                                        ex.Message ,
                                                                                        ex.InnerException
                                                                                          ?.Message ) ) ;
                                                        }

                                                        if ( ( t != null ) &&
                                                             ( t.IsFaulted ||
                                                               t.IsCanceled ) )
                                                        {
                                                            // A canceled ApiException returns null and keeps the
                                                            // connection open. Any other fault or cancellation
                                                            // disconnects a connected connector before returning
                                                            // null.
                                                            if ( ex is
                                                                    ApiException
                                                                    apiException &&
                                                                 apiException
                                                                    .IsCanceled )
                                                            {
                                                                return ( IPrinterStatus ) null ;
                                                            }

                                                            if ( connector
                                                                .IsConnected )
                                                            {
                                                                connector
                                                                   .Disconnect ( ) ;
                                                            }
                                                        }

                                                        return ( IPrinterStatus )
                                                            null ;
                                                    }

                                                    // Only a completed task with a non-null reply
                                                    // reaches the parser.
                                                    return this.iy
                                                              .ParsePrinterStatusResponse ( t
                                                                 .Result ) ;
                                                } ) ;
        }

        /// <inheritdoc />
        public bool IsSupported ( IPrinterConnector connector )
        {
            return connector is IFalconConnector ;
        }

        /// <inheritdoc />
        public IDeviceViewModel CreateDeviceViewModel (
            IDeviceDetails deviceDetails )
        {
            return new FalconDeviceViewModel ( deviceDetails ) ;
        }

        /// <summary>
        /// Always returns 2048, whatever the connector or device code. InitPrint receives this
        /// value as maxBufferSize when the caller passes it on.
        /// </summary>
        public int GetMaxBufferSize ( 
                                      IPrinterConnector
                                         connector ,
                                      int deviceCode )
        {
            return 2048 ;
        }

        /// <inheritdoc />
        public IPrintDialogPrinterSettings PrinterSettings (
            bool           print ,
            IMarkingDocument markingDocument ,
            decimal        autoSize )
        {
            // The media is looked up by the document's MediaId. Only an IPglMediaDimension is
            // accepted; any other dimension type throws NotSupportedException.
            IMedia            media   = this._mediaRepository.GetById ( markingDocument
                                                         .MediaId ) ;
            IMediaDimension mediaSize = media.MediaDimension ;
            if ( ! ( mediaSize is IPglMediaDimension ) )
            {
                throw new NotSupportedException ( ) ;
            }

            // The factory creates a new settings object on every call, so callers do not share
            // settings between dialogs.
            IFalconPrintDialogPrinterSettings printerSettings =
                this._createPrintDialogPrinterSettings.Invoke ( ) ;

            printerSettings.Init ( markingDocument.DeviceId , mediaSize ) ;

            return printerSettings ;
        }

        /// <inheritdoc />
        public bool IsSupported ( IMarkingDocument document )
        {
            return document.DeviceId == PrintersCodes.Falcon ;
        }

        /// <inheritdoc />
        public IPrintStepStatus InitPrint ( 
                                            IMarkingDocument
                                                  markingDocument ,
                                            IPrintSettings printSettings ,
                                            int            maxBufferSize ,
                                            DeviceOptions  options )
        {
            // All batches are built up front. BatchNumber starts at -1 so that the increment
            // RunPrintStep makes on a not-yet-started status lands on 0, the first batch.
            var batches =
                this._falconPrintingService.PrintDocument ( markingDocument ,
                                        maxBufferSize ,
                                        printSettings ) ;

            return new FalconPrintStepStatus ( batches )
                   {
                           BatchNumber = -1 ,
                   } ;
        }

        /// <inheritdoc />
        public async Task < IPrintStepStatus > DoPrint (
            IPrinterConnector printerConnector ,
            IPrintStepStatus  prevStatus ,
            IDeviceViewModel  requestPrinter)
        {
            // Any other status type is not handled by this manager and yields null.
            if (!(prevStatus is FalconPrintStepStatus status))
            {
                return null;
            }

            // The lock on the status guards IsPreparing. When two DoPrint calls share a status,
            // the second returns it unchanged instead of running a parallel step.
            lock (status)
            {
                if (status.IsPreparing)
                {
                    // Already preparing: return the status without reserving the connector again
                    return status;
                }

                status.IsPreparing = true;
            }

            // Try to reserve connector ID; if this fails, someone else has it reserved
            bool reservedInCache = false;
            if (printerConnector != null)
            {
                // This second, connector-wide guard covers steps from different status objects.
                // When it fails, IsPreparing is reset so that a later call can try again.
                reservedInCache = this._reservedConnectorIds.TryAdd(printerConnector.Id, 0);
                if (!reservedInCache)
                {
                    lock (status) status.IsPreparing = false;
                    return status;
                }
            }

            var leaveOpen = false;
            var opened = false;

            // leaveOpen and opened are set only through the callbacks passed to RunPrintStep. opened fires
            // once the device information reply matches the expected device id and automatic
            // reconnect has been turned off. leaveOpen fires when the job is aborted and the
            // connector is disconnected.
            try
            {
                // With ConfigureAwait(false), the finally block may run on a thread-pool thread,
                // not on the caller's context.
                return await this.RunPrintStep(printerConnector, status, requestPrinter, () => leaveOpen = true, () => opened = true).ConfigureAwait(false);
            }
            finally
            {
                // Automatic reconnect is allowed again only when this call holds the reservation,
                // the device info matched, and EndFailedJob did not disconnect. A failure here is
                // logged rather than thrown, so the cleanup below still runs.
                if (reservedInCache && !leaveOpen && opened)
                {
                    try
                    {
                        if (printerConnector is IFalconConnector fc)
                        {
                            fc.AllowAutomaticReconnect();
                        }
                    }
                    catch (Exception ex)
                    {
                        this.je.Warn(Resources.CannotAllowAutomaticReconnect, ex);
                    }
                }

                // IsPreparing is cleared before the reservation is released. It is cleared on
                // every path, including exceptions thrown by RunPrintStep.
                lock (status) status.IsPreparing = false;

                if (reservedInCache && printerConnector != null)
                {
                    // Only the call that added the Id removes it, so a call that failed to reserve
                    // cannot free another call's reservation.
                    this._reservedConnectorIds.TryRemove(printerConnector.Id, out _);
                }
            }
        }

        /// <summary>
        /// This runs one print step. The device information query is always sent first in the same
        /// multi-command exchange, and its predicate decides whether the rest of the batch counts
        /// as valid. Any failed precondition ends the job through EndFailedJob, which finishes it,
        /// disconnects and invalidates the device.
        /// </summary>
        private async Task < IPrintStepStatus > RunPrintStep ( IPrinterConnector printerConnector ,
                                               FalconPrintStepStatus  status ,
                                               IDeviceViewModel       requestPrinter ,
                                               Action                 allowClosing ,
                                               Action                 opened )
        {
            // The details come from the view model. A missing view model or another details type
            // leaves falcon null, and the job then fails at the check below.
            FalconDeviceDetails falcon =
                requestPrinter?.DeviceDetails as FalconDeviceDetails ;

            // Each of these checks ends the job: the connector must be a Falcon connector and be
            // the exact instance stored in the details, the model name must equal "GL" with an
            // ordinal comparison, and the key must not be empty.
            if ( ! ( printerConnector is IFalconConnector falconConnector ) ||
                 ( falcon == null ) ||
                 ( falcon.Connector != printerConnector ) ||
                 ! string.Equals ( falcon.ModelName , "GL" , StringComparison.Ordinal ) ||
                 string.IsNullOrEmpty ( falcon.DeviceIdKey ) )
            {
                return this.EndFailedJob ( printerConnector ,
                                 status ,
                                 falcon ,
                                 allowClosing ) ;
            }

            bool authorized;

            try
            {
                // Authorization cannot be canceled here. An exception counts the same as a refusal
                // and ends the job through EndFailedJob.
                authorized = await this.jh
                                       .IsAuthorizedAsync ( "GL" ,
                                                             "GL" ,
                                                             falcon.DeviceIdKey
                                                           , CancellationToken.None )
                                       .ConfigureAwait ( false ) ;
            }
            catch ( Exception ex )
            {
                this.je.Warn ( Resources.CannotParseResponse , ex ) ;
                return this.EndFailedJob ( printerConnector ,
                                 status ,
                                 falcon ,
                                 allowClosing ) ;
            }

            if ( ! authorized )
            {
                return this.EndFailedJob ( printerConnector , status , falcon , allowClosing ) ;
            }

            // A busy connector makes this step a no-op: no counters change and nothing is sent.
            if ( printerConnector.IsBusy )
            {
                return status ;
            }

            bool isAlreadyPrintedInfo = false ;

            // The counter moves before BuildCommands so that the commands are built for the new
            // batch. isAlreadyPrintedInfo records that this increment must be undone if no reply
            // arrives.
            if ( ! status.IsStarted )
            {
                status.BatchNumber++ ;
                isAlreadyPrintedInfo = true ;
            }

            var commands = this._falconPrintingService.BuildCommands ( status ) ;

            FalconPrintBatch currentBatch  = null ;
            var          alreadySent = false ;

            // Only a command list longer than one is treated as sending a batch. The batch is
            // marked as sent now, and its previous flag is kept so it can be restored if the
            // exchange returns nothing.
            if ( commands.Count > 1 )
            {
                currentBatch = status.GetCurrentBatch ( ) ;

                alreadySent                   = currentBatch.IsAlreadySent ;
                currentBatch.IsAlreadySent = true ;
            }

            var          isAuthorized = false ;
            var closeAllowed = false ;

            // This predicate is run on the info reply. The first successful match stops automatic
            // reconnect and signals DoPrint through opened; closeAllowed keeps that from happening
            // twice. isAuthorized is captured here for the continuation to read.
            bool CheckInfo ( IList < byte > data )
            {
                isAuthorized =
                    this.jn ( data , falcon ) ;
                if ( isAuthorized && ! closeAllowed )
                {
                    falconConnector.PreventAutomaticReconnect ( ) ;
                    closeAllowed = true ;
                    opened?.Invoke ( ) ;
                }

                return isAuthorized ;
            }

            var request = this.jf
                             .BuildInformationCommand ( ) ;

            // A null information command ends the job, because the batch is never sent without the
            // info check in front of it.
            if ( request == null )
            {
                return this.EndFailedJob ( printerConnector ,
                                 status ,
                                 falcon ,
                                 allowClosing ) ;
            }

            request.Predicate = CheckInfo ;

            // The info command goes first, so reply 0 belongs to it and replies from index 1 on
            // belong to the batch commands, in order.
            var        batchedCommands =
                new List < IPrinterConnectorCommand > { request } ;
            batchedCommands.AddRange ( commands ) ;

            IPrintStepStatus
                continuator (
                    Task < IList < byte[] > > responsesTask )
            {
                bool isGeneralFailure = false ;

                // A transport failure marks the job unsuccessful and, unless a page is still being
                // awaited, finished. The batch counter and IsAlreadySent are left as they were
                // moved above.
                if ( ( responsesTask == null )  ||
                     responsesTask.IsFaulted  || responsesTask.IsCanceled)
                {
                    Exception ex = responsesTask?.Exception ;
                    this.je.Warn ( string.Format ( CultureInfo
                                                      .CurrentCulture ,
                                                   Resources
                                                      .DeviceStatusWarnFormat ,
                                                   ex?.Message ,
                                                   ex
                                                      ?.InnerException
                                                      ?.Message ) ) ;

                    if ( ! status.WaitForPageFinished )
                    {
                        status.Finished = true ;
                    }

                    status.IsSucceeded = false ;

                    return status ;
                }
                // A null reply list undoes this step. For example, a not-yet-started status goes
                // from BatchNumber -1 to 0 and back to -1, and the batch's sent flag is restored,
                // so the next call repeats the same batch.
                if ( responsesTask.Result == null )
                {
                    if ( currentBatch != null )
                    {
                        currentBatch.IsAlreadySent = alreadySent ;
                    }

                    if ( isAlreadyPrintedInfo )
                    {
                        status.BatchNumber-- ;
                    }

                    return status ;
                }

                //close port on parse issue and return error
                if ( ! isAuthorized )
                {
                    return this.EndFailedJob ( printerConnector ,
                                     status ,
                                     falcon ,
                                     allowClosing ) ;
                }

                // first buffer is info
                List < byte[] > data = responsesTask.Result.Skip ( 1 ).ToList ( ) ;

                // The returned status replaces the captured variable. Only the first of the
                // remaining replies is parsed, as the device status.
                status = this.ApplyStatusResponse ( status ,
                                   data ,
                                   ref isGeneralFailure ) ;

                // A missing status counts as not printing, which can finish the job below.
                bool isPrinting = status.Status?.IsPrinting
                              ?? false ;

                // While a page is awaited, the counter does not advance. Once printing stops, the
                // flag is cleared and the step returns without checking whether the job is
                // finished.
                if ( status.WaitForPageFinished )
                {
                    if ( ! isPrinting )
                    {
                        status.WaitForPageFinished = false ;
                        return status ;
                    }
                }
                else if ( commands.Count > 1 )
                {
                    // A step that sent more than one command moves on to the next batch.
                    status.BatchNumber++ ;
                }

                // For example, with 3 batches, the step that sends batch 2 raises BatchNumber to
                // 3; since 3 >= 3, the job finishes once the device reports it is not printing.
                if ( ( status.BatchNumber >= status.CommandResult.Batches.Count ) &&
                     ! isPrinting )
                {
                    status.Finished = true ;
                }

                if ( status.Finished )
                {
                    // IsSucceeded is set here only when the job has finished; an unfinished step
                    // leaves it unchanged.
                    status.IsSucceeded = ! isGeneralFailure ;
                }

                return status ;
            }

            // The combined info and batch exchange is handed to continuator, which turns the list
            // of replies into the next step's status.
            return await this._taskFactoryWrapper
                            .CreateTaskContinuation < IPrintStepStatus , IList < byte[] > > ( printerConnector
                                                         .SendAndReadMulti ( batchedCommands ) ,
                                                      continuator )
                            .ConfigureAwait ( false ) ;
        }

        /// <summary>
        /// Parses the info reply and accepts it only when its Id equals the details' DeviceIdKey,
        /// compared ordinally. A null reply is passed to the parser as a null array, and any parse
        /// exception is logged and returns false.
        /// </summary>
        private bool jn ( IList < byte > data ,
                          FalconDeviceDetails falcon )
        {
            try
            {
                byte[] rawData
                    = data == null ? null : data.ToArray ( ) ;

                FalconDeviceInformation
                    printerInformationResponse =
                        this.iy
                           .ParsePrinterInformationResponse ( rawData ) ;

                // RunPrintStep has already rejected an empty key, so a null response, whose Id is
                // null, never matches.
                if ( ! string.Equals ( printerInformationResponse
                                          ?.Id ,
                                      falcon.DeviceIdKey ,
                                      StringComparison
                                         .Ordinal ) )
                {
                    return false ;
                }
                return true ;
            }
            catch ( Exception x )
            {
                this.je.Warn ( Resources
                                  .CannotParseInfoResponse ,
                              x ) ;
                return false ;
            }
        }

        /// <summary>
        /// Finishes the job unsuccessfully before anything else, then calls allowClosing so that
        /// DoPrint will not turn automatic reconnect back on. After that it stops reconnect,
        /// disconnects and publishes invalidation. Each of these steps catches and logs its own
        /// exception, so a failure in one does not skip the steps after it.
        /// </summary>
        private IPrintStepStatus EndFailedJob ( IPrinterConnector printerConnector ,
                                     FalconPrintStepStatus  status ,
                                     FalconDeviceDetails falcon ,
                                     Action allowClosing )
        {
            status.Finished = true ;
            status.IsSucceeded = false ;

            allowClosing ?.Invoke ( ) ;

            try
            {
                ( printerConnector as IFalconConnector )
                       ?.PreventAutomaticReconnect ( ) ;
            }
            catch ( Exception ex )
            {
                this.je.Warn ( Resources.CannotStopAutomaticReconnect ,
                              ex ) ;
            }

            try
            {
                printerConnector?.Disconnect ( ) ;
            }
            catch ( Exception ex )
            {
                this.je.Warn ( Resources.CannotDisconnectOnIssue , ex ) ;
            }

            if ( falcon != null )
            {
                try
                {
                    // The id is derived from DevicePath just as FindDevices derives it, so
                    // listeners can match it to discovered devices.
                    this._eventAggregator.GetEvent < DeviceInvalidatedEvent > ( )
                       ?.Publish ( FalconDeviceDetails
                                      .CreateUniqueId ( falcon.DevicePath ) ) ;
                }
                catch ( Exception ex )
                {
                    this.je.Warn ( Resources
                                      .CannotInvalidateDeviceOnIssue ,
                                  ex ) ;
                }
            }

            return status ;
        }

        /// <summary>
        /// Reads only the first reply. An empty list leaves the status unchanged. A parse failure
        /// keeps the previous Status, sets the failure flag and finishes the job, which then ends
        /// unsuccessfully.
        /// </summary>
        private FalconPrintStepStatus ApplyStatusResponse (
            FalconPrintStepStatus status ,
            IList < byte[] > responses ,
            ref bool isGeneralFailure )
        {
            if ( responses.Count == 0 )
            {
                //no status -> do not change
                return status ;
            }

            FalconDeviceStatus printResult ;

            try
            {
                printResult =
                    this.iy.ParsePrinterStatusResponse ( responses [ 0 ] ) ;

                status.Status = printResult ;
            }
            catch ( Exception )
            {
                isGeneralFailure = true ;
                status.Finished  = true ;
            }

            return status ;
        }

        #endregion
    }
}
