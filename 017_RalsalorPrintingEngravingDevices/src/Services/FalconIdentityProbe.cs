/*
 * Reads a Falcon device's identity over a serial port. ProbeAsync checks the port name and moves
 * the blocking work to the thread pool. There, ProbePortName opens an adapter from the factory,
 * writes the system information query from the native command service and collects reply lines
 * until a success line arrives. The kept lines are joined and handed to the response parser, and
 * the parsed ID, version, options and software versions, plus the raw text, form the result. One
 * cancellation token drives both the read loop and the adapter's Cancel, and the finally block
 * closes the adapter whenever it reports being open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Ralsalor.Printing.EngravingDevices.Factories;
using Ralsalor.Printing.EngravingDevices.Model;
using Ralsalor.Printing.EngravingDevices.Model.Responses;
using Ralsalor.Printing.EngravingDevices.Wrappers;

namespace Ralsalor.Printing.EngravingDevices.Services
{
    /// <summary>
    /// Probes a Falcon serial port by sending the Falcon identity command and waiting for the firmware
    /// response.
    /// </summary>
    public sealed class FalconIdentityProbe : IFalconIdentityProbe
    {
        /// <summary>
        /// Passed to every GetResponse call as its timeout. With 64 reads, that is up to 64 seconds
        /// of timeouts in total if each read uses its full timeout.
        /// </summary>
        private const int IdentityProbeResponseTimeoutMilliseconds = 1000;
        /// <summary>
        /// Caps loop iterations, not stored lines. Skipped status or empty responses also use up
        /// one of these 64 reads.
        /// </summary>
        private const int IdentityProbeMaximumMessageCount = 64;
        /// <summary>
        /// The running total is ASCII bytes plus one newline per kept message, and it may not
        /// exceed 65,536. The check happens before the message is stored.
        /// </summary>
        private const int IdentityProbeMaximumBytes = 64 * 1024;

        private readonly ISerialPortAdapterFactory serialPortAdapterFactory;
        private readonly IFalconNativeCommandService nativeCommandService;
        private readonly IFalconResponseParser responseParser;

        /// <summary>
        /// Initializes a new instance of the <see cref="FalconIdentityProbe"/> class.
        /// </summary>
        /// <param name="serialPortAdapterFactory">Factory that opens COM wrappers with identity probe timing.</param>
        /// <param name="nativeCommandService">Service that creates and parses Falcon native commands.</param>
        /// <param name="responseParser">Service that performs serial-port-free parsing of Falcon responses.</param>
        public FalconIdentityProbe(
            ISerialPortAdapterFactory serialPortAdapterFactory,
            IFalconNativeCommandService nativeCommandService,
            IFalconResponseParser responseParser)
        {
            this.serialPortAdapterFactory = serialPortAdapterFactory;
            this.nativeCommandService = nativeCommandService;
            this.responseParser = responseParser;
        }

        /// <summary>
        /// Asynchronously sends the Falcon identity command and parses the ID, version, options and software payload.
        /// </summary>
        /// <param name="portName">Serial port to open.</param>
        /// <param name="cancellationToken">Cancellation token passed to both the task and serial wrapper.</param>
        /// <returns>Falcon identity information.</returns>
        public Task<FalconIdentityResult> ProbeAsync(string portName, CancellationToken cancellationToken)
        {
            // Validation runs on the caller's thread, so a blank name throws ArgumentException
            // directly from ProbeAsync instead of faulting the returned task.
            if (string.IsNullOrWhiteSpace(portName))
            {
                throw new ArgumentException("Serial port name is required.", nameof(portName));
            }

            // Because the token is also passed to Task.Run, an already-cancelled token yields a
            // cancelled task without ProbePortName ever running.
            return Task.Run(() => ProbePortName(portName, cancellationToken), cancellationToken);
        }

        private FalconIdentityResult ProbePortName(string portName, CancellationToken cancellationToken)
        {
            // The registration is declared inside the adapter's using, so it is disposed first.
            // That detaches the Cancel callback before the adapter itself is disposed.
            using (ISerialPortAdapter serialPortAdapter = serialPortAdapterFactory.Create(portName))
            using (CancellationTokenRegistration registration = cancellationToken.Register(serialPortAdapter.Cancel))
            {
                try
                {
                    serialPortAdapter.Open();

                    byte[] query = nativeCommandService.PrinterInformationQuery();
                    serialPortAdapter.Write(query, 0, query.Length);

                    List<string> messages = new List<string>();
                    int totalMessageLength = 0;

                    for (int messageNumber = 0; messageNumber < IdentityProbeMaximumMessageCount; messageNumber++)
                    {
                        // Checked before each read, so cancellation is noticed between messages
                        // even while the adapter keeps returning responses.
                        cancellationToken.ThrowIfCancellationRequested();

                        ISerialResponse response = serialPortAdapter.GetResponse(IdentityProbeResponseTimeoutMilliseconds);
                        if (response == null || response.Message == null)
                        {
                            throw new InvalidDataException("Falcon identity probe returned an invalid serial response.");
                        }

                        // Status reports and empty responses carry no identity data. They are
                        // dropped without counting toward the size limit or entering the parsed
                        // text.
                        if (response.Kind == SerialResponseKinds.DeviceStatus ||
                            response.Kind == SerialResponseKinds.None)
                        {
                            continue;
                        }

                        // Each message adds its ASCII byte count plus the separator that
                        // string.Join adds later. For example, a 20-character line adds 20 plus
                        // Environment.NewLine.Length.
                        totalMessageLength += Encoding.ASCII.GetByteCount(response.Message) + Environment.NewLine.Length;
                        if (totalMessageLength > IdentityProbeMaximumBytes)
                        {
                            throw new InvalidDataException("Falcon identity probe response exceeded its maximum size.");
                        }

                        messages.Add(response.Message);

                        // A GRBL error ends the probe at once. Because this check follows the size
                        // check, an oversized error line reports the size error instead.
                        if (response.Kind == SerialResponseKinds.GrblError)
                        {
                            throw new InvalidDataException("Falcon identity probe returned a GRBL error.");
                        }

                        // The success line ends the reply and is joined together with all earlier
                        // kept lines, so the raw response includes it.
                        if (response.Kind == SerialResponseKinds.Success)
                        {
                            string rawResponse = string.Join(Environment.NewLine, messages);
                            FalconDeviceInformation information =
                                responseParser.ParseSystemInformation(Encoding.ASCII.GetBytes(rawResponse));
                            // A null result or a blank ID counts as a failed probe, so callers
                            // only ever receive results with a non-blank ID.
                            if (string.IsNullOrWhiteSpace(information?.Id))
                            {
                                throw new InvalidDataException("Falcon identity probe response did not contain a device ID.");
                            }

                            return new FalconIdentityResult(
                                information.Id,
                                information.Version,
                                information.Options,
                                information.SoftwareVersion,
                                rawResponse);
                        }
                    }

                    // Reached when 64 reads pass without a success line or an error line.
                    throw new InvalidDataException("Falcon identity probe did not receive a terminating response.");
                }
                catch
                {
                    // If cancellation was requested, whatever exception was thrown surfaces as
                    // OperationCanceledException. Otherwise the original exception is rethrown
                    // with its stack intact.
                    cancellationToken.ThrowIfCancellationRequested();
                    throw;
                }
                finally
                {
                    // Open may itself have thrown, so Close is called only when the adapter
                    // reports that it is open.
                    if (serialPortAdapter.IsOpen)
                    {
                        serialPortAdapter.Close();
                    }
                }
            }
        }
    }
}
