/*
 * Drives a laser through a serial port adapter. It opens and closes the port, writes command bytes
 * and reads back text responses, and it relays door, alarm and error events from the adapter to
 * the event aggregator while recording the latest error state. Every send and read runs under the
 * base class Locker. Each read is bounded by an overall deadline, a cap on loop iterations and a
 * cap on total response bytes. The single-byte information command uses a short timeout and ends
 * at the first device status message, while other commands wait for a given number of final
 * responses.
 */
namespace Ralsalor.Printing.EngravingDevices.Api;

#region Usings

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Text;
using Factories;
using Model;
using Model.Responses;
using Prism.Events;
using Ralsalor.Core;
using Ralsalor.Core.Events;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Wrappers;
using Ralsalor.Printing.Connector;
using Ralsalor.Printing.EngravingDevices.Events;
using Ralsalor.Printing.EngravingDevices.Properties;
using Wrappers;

#endregion

public sealed class FalconConnector : PrinterConnectorBase, IFalconConnector
{
    #region Fields

    /// <summary>
    /// The information command is exactly this one byte; buffers are compared whole, so a longer
    /// buffer that starts with it is not treated as immediate.
    /// </summary>
    private static readonly byte[] InformationCommandRequest = new byte[] { 0x3f };
    /// <summary>
    /// This length is added to each message's byte count for the byte limit; it follows
    /// Environment.NewLine on the running platform.
    /// </summary>
    private static readonly byte[] CommandTerminator = Encoding.ASCII.GetBytes(Environment.NewLine);

    private readonly ISerialPortAdapterFactory serialPortAdapterFactory;
    private readonly IEventAggregator eventAggregator;
    private ISerialPortAdapter serialPort;
    private string portName;
    /// <summary>
    /// Counts PreventAutomaticReconnect calls not yet balanced by AllowAutomaticReconnect; any
    /// value above zero stops SendBytes from reopening the port.
    /// </summary>
    private int automaticReconnectPreventionCount;

    private const int ReadTimeoutMilliseconds = 1000; // ms
    private const int WriteTimeoutMilliseconds = 24000; // ms
    /// <summary>
    /// Caps the total response bytes in one read, counting one terminator per message.
    /// </summary>
    private const int MaximumResponseBytesPerRequest = 65536;
    /// <summary>
    /// These two values set the floor and the multiplier for the read loop's iteration cap.
    /// </summary>
    private const int MinimumResponseMessageCount = 64;
    private const int ResponseCountMultiple = 4;
    /// <summary>
    /// This is the upper bound for both the expected response count and the iteration cap.
    /// </summary>
    private const int MaximumRequestedResponseMessages = 8 * 1024;
    /// <summary>
    /// Caps the whole read deadline at one hour.
    /// </summary>
    private const long MaximumRequestTimeoutMilliseconds = 3600000L;
    /// <summary>
    /// A remaining deadline within this margin of the per-read timeout still gets the full per-read
    /// timeout.
    /// </summary>
    private const int ResponseTimeoutMarginMilliseconds = 100;

    private bool isError;
    private bool isPersistantError;
    private string errorMessage;

    /// <summary>
    /// ResponseCountIsEnough ends a read after the expected number of final responses;
    /// WaitForFirstCommandTerminator returns the first device status message.
    /// </summary>
    private enum ReadCompletionMode
    {
        ResponseCountIsEnough = 0,
        WaitForFirstCommandTerminator = 1
    }

    #endregion

    #region Constructors

    public FalconConnector(
        IPrinterConnectorTaskManagerService printerControllerTaskManagerService,
        ITaskFactoryWrapper taskFactoryWrapper,
        ISerialPortAdapterFactory serialPortAdapterFactory,
        IEventAggregator eventAggregator)
        : base(printerControllerTaskManagerService, taskFactoryWrapper)
    {
        this.serialPortAdapterFactory = serialPortAdapterFactory;
        this.eventAggregator = eventAggregator;
    }

    #endregion

    #region Properties

    public bool IsConnected
    {
        get
        {
            lock (Locker)
            {
                return serialPort?.IsOpen ?? false;
            }
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Reopens the port even if it is already open, then reports whether the new port is open.
    /// </summary>
    public bool Connect()
    {
        lock (Locker)
        {
            Toggle(true);
            return IsConnected;
        }
    }

    public void Disconnect()
    {
        lock (Locker)
        {
            Toggle(false);
        }
    }

    public void SetConnectionData(string portName)
    {
        lock (Locker)
        {
            this.portName = portName;
        }
    }

    public void PreventAutomaticReconnect()
    {
        lock (Locker)
        {
            // The count stops at int.MaxValue, and AllowAutomaticReconnect stops at zero, so it
            // never wraps or goes negative.
            if (automaticReconnectPreventionCount < int.MaxValue)
            {
                automaticReconnectPreventionCount++;
            }
        }
    }

    public void AllowAutomaticReconnect()
    {
        lock (Locker)
        {
            if (automaticReconnectPreventionCount > 0)
            {
                automaticReconnectPreventionCount--;
            }
        }
    }

    #endregion

    #region Overrides of PrinterConnectorBase

    protected override int SendInternal(byte[] buffer, int offset, int count)
    {
        lock (Locker)
        {
            return SendBytes(buffer, offset, count);
        }
    }

    protected override byte[] SendAndReadInternal(byte[] sendBuffer, int minReadAmount, int maxReadAmount)
    {
        lock (Locker)
        {
            // Only the information command gets the short timeout and status-message completion;
            // every other buffer uses the long timeout and counts final responses.
            int readTimeoutMilliseconds = IsImmediateCommand(sendBuffer) ? ReadTimeoutMilliseconds : WriteTimeoutMilliseconds;
            var readCompletionMode = IsImmediateCommand(sendBuffer)
                ? ReadCompletionMode.WaitForFirstCommandTerminator
                : ReadCompletionMode.ResponseCountIsEnough;

            // Sending and reading share one lock scope, so no other command can be written between
            // this request and its reply.
            SendBytes(sendBuffer, 0, sendBuffer.Length);
            // minReadAmount is used as the number of final responses to wait for.
            return ReadResponseBytes(minReadAmount, readTimeoutMilliseconds, readCompletionMode);
        }
    }

    private static bool IsImmediateCommand(byte[] commandBytes)
    {
        return commandBytes != null && commandBytes.SequenceEqual(InformationCommandRequest);
    }

    /// <remarks>
    /// The caller must hold <see cref="IPrinterConnector.Locker"/> for both the
    /// response read and any subsequent request in the same transaction.
    /// </remarks>
    private byte[] ReadResponseBytes(
        int expectedResponseCount,
        int readTimeoutMilliseconds,
        ReadCompletionMode readCompletionMode)
    {
        // Valid counts run from 1 to 8192.
        if (expectedResponseCount <= 0 || expectedResponseCount > MaximumRequestedResponseMessages)
        {
            throw new ApiException(Resources.InvalidExpectedNumberOfResponses);
        }

        var response = new List<byte>();
        var responseCount = 0;
        var responseCountIterationCount = 0;
        var bytesReceived = 0L;

        // The iteration cap is 4 reads per expected response, at least 64 and at most 8192; for
        // example, 3 expected gives 64, 100 gives 400 and 5000 gives 8192.
        var maximumResponseCountIterations = GetMaximumResponseCountIterations(expectedResponseCount);
        // The value is the overall deadline in milliseconds: per-read timeout times expected
        // count, at least one per-read timeout and at most one hour; for example, 3 responses at
        // 24000 ms give 72000 ms, and 200 responses hit the one-hour cap.
        var maximumBytesReceived = GetMaximumBytesReceived(expectedResponseCount, readTimeoutMilliseconds);

        var stopwatch = Stopwatch.StartNew();

        while (true)
        {
            var remainingResponseTimeoutMilliseconds = GetRemainingResponseTimeoutMilliseconds(
                stopwatch,
                maximumBytesReceived,
                readTimeoutMilliseconds);

            ISerialResponse serialResponse = serialPort.GetResponse(remainingResponseTimeoutMilliseconds);
            // The deadline is checked again after the read, so a message arriving after it raises
            // a timeout instead of being used.
            ThrowIfRequestTimeoutExceeded(stopwatch, maximumBytesReceived);

            // Every message, ignored ones included, uses up an iteration.
            if (++responseCountIterationCount > maximumResponseCountIterations)
            {
                throw new ApiException(Resources.TooManyResponseReadAttempts);
            }

            // A missing response or message ends the read with an error.
            if (serialResponse?.Message == null)
            {
                throw new ApiException(Resources.CannotReadResponse);
            }

            var responseByteCount = Encoding.ASCII.GetByteCount(serialResponse.Message);
            // The byte count is held as a long and compared as limit minus bytes so far, which
            // avoids overflow; ignored messages count toward the limit too.
            var responseMessageByteCount = (long)responseByteCount + CommandTerminator.Length;

            if (responseMessageByteCount > MaximumResponseBytesPerRequest - bytesReceived)
            {
                throw new ApiException(Resources.ResponseExceededByteLimit);
            }

            bytesReceived += responseMessageByteCount;

            // None messages are skipped after their bytes have been counted.
            if (serialResponse.Kind == SerialResponseKinds.None)
            {
                continue;
            }

            // Immediate mode returns only the first device status message; messages before it are
            // not kept.
            if (readCompletionMode == ReadCompletionMode.WaitForFirstCommandTerminator)
            {
                if (serialResponse.Kind != SerialResponseKinds.DeviceStatus)
                {
                    continue;
                }

                return GetResponseBytes(serialResponse.Message);
            }

            // In count mode, device status messages are dropped and every other message is
            // appended, but only Success and GrblError count as finished responses.
            if (serialResponse.Kind == SerialResponseKinds.DeviceStatus)
            {
                continue;
            }

            byte[] parsedResponse = GetResponseBytes(serialResponse.Message);
            response.AddRange(parsedResponse);

            if (!IsFinalResponse(serialResponse.Kind))
            {
                continue;
            }

            // For example, when 2 responses are expected the loop ends after the second Success or
            // GrblError, and the result holds every appended message, each followed by a newline.
            if (++responseCount == expectedResponseCount)
            {
                break;
            }
        }

        return response.ToArray();
    }

    private static byte[] GetResponseBytes(string message)
    {
        // The ASCII encoder turns any character outside ASCII into a question mark.
        return Encoding.ASCII.GetBytes(message + Environment.NewLine);
    }

    private static int GetMaximumResponseCountIterations(int expectedResponseCount)
    {
        long iterationLimit = expectedResponseCount * (long)ResponseCountMultiple;
        return (int)Math.Min(MaximumRequestedResponseMessages, Math.Max(MinimumResponseMessageCount, iterationLimit));
    }

    private static long GetMaximumBytesReceived(int expectedResponseCount, int readTimeoutMilliseconds)
    {
        long slidingTimeout = (long)expectedResponseCount * readTimeoutMilliseconds;
        return Math.Min(MaximumRequestTimeoutMilliseconds, Math.Max(readTimeoutMilliseconds, slidingTimeout));
    }

    private static void ThrowIfRequestTimeoutExceeded(Stopwatch stopwatch, long maximumBytesReceived)
    {
        if (stopwatch.ElapsedMilliseconds < maximumBytesReceived)
        {
            return;
        }

        throw new ApiException(Resources.SerialResponseReadTimeoutExceeded);
    }

    private static int GetRemainingResponseTimeoutMilliseconds(
        Stopwatch stopwatch,
        long maximumBytesReceived,
        int readTimeoutMilliseconds)
    {
        // Throws if the deadline has already passed, so no read starts after it.
        ThrowIfRequestTimeoutExceeded(stopwatch, maximumBytesReceived);

        long remainingRequestTimeoutMilliseconds = maximumBytesReceived - stopwatch.ElapsedMilliseconds;

        // For example, with a 24000 ms per-read timeout, 24000 ms remaining gives 24000 and 500 ms
        // remaining gives 500; the result is never below 1.
        if (remainingRequestTimeoutMilliseconds >= readTimeoutMilliseconds - ResponseTimeoutMarginMilliseconds)
        {
            return readTimeoutMilliseconds;
        }

        return (int)Math.Max(1L, remainingRequestTimeoutMilliseconds);
    }

    private static bool IsFinalResponse(SerialResponseKinds kind)
    {
        return kind == SerialResponseKinds.Success || kind == SerialResponseKinds.GrblError;
    }

    #endregion

    #region Private Methods

    protected override void Dispose(bool disposing)
    {
        // Calls after the first one do nothing.
        if (Disposed) return;

        if (disposing)
        {
            serialPort?.Close();
            serialPort?.Dispose();
        }

        Disposed = true;
    }

    private void Toggle(bool state)
    {
        lock (Locker)
        {
            if (state)
            {
                // Any existing port is closed and released before a new one is created for the
                // current port name.
                if (serialPort != null)
                {
                    Toggle(false);
                }

                try
                {
                    serialPort = serialPortAdapterFactory.Create(portName);
                    serialPort.Open();

                    SubscribeToPrinterEvents();
                }
                catch (Exception)
                {
                    // Any failure while creating, opening or subscribing is reported as a Win32
                    // ApiException that names the port.
                    throw ApiException.Win32(string.Format(CultureInfo.InvariantCulture, Resources.CannotOpenPort, portName));
                }
            }
            else
            {
                if (serialPort == null) return;

                // Handlers are detached before closing, so no event from the old port reaches this
                // connector.
                UnsubscribeFromPrinterEvents();

                if (serialPort.IsOpen) serialPort.Close();
                serialPort.Dispose(); //port is disposed after close to unsubscribe source/handler
                serialPort = null;
            }
        }
    }

    private void SubscribeToPrinterEvents()
    {
        serialPort.DoorStateChanged += OnDoorStateChanged;
        serialPort.AlarmRaised += OnAlarmRaised;
        serialPort.ErrorMessageRaised += OnErrorMessageRaised;
    }

    private void UnsubscribeFromPrinterEvents()
    {
        serialPort.DoorStateChanged -= OnDoorStateChanged;
        serialPort.AlarmRaised -= OnAlarmRaised;
        serialPort.ErrorMessageRaised -= OnErrorMessageRaised;
    }

    private void OnDoorStateChanged(object sender, Events.DoorStateEventArgs args)
    {
        // Door events are persistent errors whose error flag follows the door's open state;
        // IsPersistantError is updated after publishing.
        var eventArgs = ImmediateDeviceErrorInformationEventArgs
           .CreatePersistent(Id, Resources.DoorOpenedMessage, args.IsOpen);

        PublishIsError(eventArgs);
        IsPersistantError = eventArgs.IsError;
    }

    private void OnErrorMessageRaised(object sender, Events.ErrorMessageEventArgs args)
    {
        var eventArgs = ImmediateDeviceErrorInformationEventArgs
            .Create(Id, args.ErrorMessage, true);

        PublishIsError(eventArgs);
    }

    private void OnAlarmRaised(object sender, Events.AlarmEventArgs args)
    {
        // Alarms, like error messages, are published as non-persistent errors with the error flag
        // set.
        var eventArgs = ImmediateDeviceErrorInformationEventArgs
            .Create(Id, args.ErrorMessage, true);

        PublishIsError(eventArgs);
    }

    private void PublishIsError(ImmediateDeviceErrorInformationEventArgs eventArgs)
    {
        // IsError and ErrorMessage take the values from the last published event.
        eventAggregator.GetEvent<ImmediateDeviceErrorInformationEvent>()?.Publish(eventArgs);
        IsError = eventArgs.IsError;
        ErrorMessage = eventArgs.ErrorMessage;
    }

    #endregion

    #region Properties

    public bool IsError
    {
        get => isError;

        set => isError = value;
    }

    public bool IsPersistantError
    {
        get => isPersistantError;

        set => isPersistantError = value;
    }

    public string ErrorMessage
    {
        get => errorMessage;

        set => errorMessage = value;
    }

    public override string Name
    {
        get => $"{"Podporovaný laser"} ({portName})";
    }

    #endregion

    #region Falcon send bytes functions

    private int SendBytes(byte[] buffer, int offset, int count)
    {
        // A closed port is reopened on demand unless reconnect has been prevented.
        if (!IsConnected)
        {
            if (automaticReconnectPreventionCount > 0)
            {
                throw new ApiException(Resources.CommandsDisabledUntilDevicesAreReinitialized);
            }

            Connect();
        }

        byte[] stripped = new byte[count];
        // The requested slice is copied into its own array and written from index zero; the
        // requested count is returned as the number of bytes sent.
        Array.Copy(buffer, offset, stripped, 0, count);
        serialPort.Write(stripped, 0, count);

        return count;
    }

    #endregion
}
