/*
 * Describes a service that turns printer settings and actions into raw command bytes. Each builder
 * method returns a byte array for one command, and takes its parameters as plain ints, bools or
 * model enums. Two parse methods work in the other direction, reading device response bytes into
 * HostInfo and HostStatus values.
 */
using Ralsalor.Printing.ZebraSeriesDevices.Model;
using Ralsalor.Printing.ZebraSeriesDevices.Responses;

namespace Ralsalor.Printing.ZebraSeriesDevices.Services
{
    public interface IPrinterNativeCommandsService
    {
        byte[] HostStatusQuery();
        byte[] HostInfoQuery();
        byte[] StartFrame();
        byte[] EndFrame();
        byte[] TearOffPosition(int value);
        byte[] ChangeBackFeedSequence(BackFeed value);
        byte[] LabelTop(int value);
        byte[] MediaTracking(MediaTracking value);
        byte[] MediaType(bool isDirectThermal);
        byte[] PrintOrientation(bool invert);
        byte[] PrintingMirrorImageOfLabel(bool mirror);
        byte[] LabelHome(int x, int y);
        byte[] SetDotsPerMm();
        byte[] PrintSpeed(int printSpeed, int slewSpeed);
        byte[] SetDarkness(int darknessLevel);
        byte[] ConfigurationUpdate();
        byte[] LabelReversePrint(bool reverse);
        byte[] ChangeInternationalEncoding();
        byte[] LineCommand(int x, int y, int length);
        byte[] SetPrintQuantity(int quantity);
        byte[] SetPrintMode(PrintMode value);
        byte[] SetLabelWidth(int width);
        byte[] SetLabelHeight(int height);
        byte[] LabelShift(int value);
        /// <summary>
        /// The image arrives already encoded as bytes, while its position, size and line size are
        /// passed in as separate arguments.
        /// </summary>
        byte[] ImageCommand(int x, int y, int width, int height, int lineSize, byte[] image);
        byte[] AddNewLine();

        /// <summary>
        /// Both parsers take the raw response bytes and return typed results.
        /// </summary>
        HostInfo ParseHostInfoResponse(byte[] response);
        HostStatus ParseHostStatusResponse(byte[] response);
    }
}
