/*
 * Declares the printer command set as byte lists: properties give fixed commands and queries,
 * methods build commands from settings, text and print parameters, and the Parse methods turn
 * replies into response objects. In PrinterNativeCommandsServiceBase the system information and
 * memory space queries are ESC plus the code that the matching parser then expects in the reply's
 * second byte.
 */
using System.Collections.Generic;

using Norbeza.Core.Components.Enums;

using Ralsalor.Printers.TSeries.Responses;

namespace Ralsalor.Printers.TSeries.Services
{
    public interface ITSeriesPrinterNativeCommandsService
    {
        IList<byte> DeleteAllCommand { get; }
        IList<byte> NewLineCommand { get; }
        IList<byte> NewPageCommand { get; }
        IList<byte> SystemInformationCommand { get; }
        IList<byte> StatusInformationCommand { get; }
        IList<byte> ErrorInformationCommand { get; }
        IList<byte> MemorySpaceInformationCommand { get; }

        IList<byte> CenterLineCommand(bool isEnabled);
        IList<byte> PrintSpeedCommand(int printSpeed);
        IList<byte> UnderlineCommand(bool isEnabled);
        IList<byte> ClearTubeReverseCommand(bool isEnabled);
        IList<byte> TextOrientationCommand(Orientation orientation);
        IList<byte> SaveOnPrinter(int folderName, string fileName, int batchNumber);
        IList<byte> FrameTypeCommand(FrameType frameType);
        IList<byte> SetLinesCommand(int numberOfLines);
        IList<byte> MarkerCopiesCommand(int copies);
        IList<byte> PrintCommand(string mediaCode, int colorId, int copies);
        IList<byte> LineTextCommand(string text);
        IList<byte> FontSizeCommand(decimal size, FontWidth fontWidth);
        IList<byte> SpacingCommand(Spacing spacing);
        IList<byte> MarkerSizeCommand(MarginMode marginMode, decimal width, int left, Alignment alignment);

        /// <summary>
        /// ErrorInformationCommand has no parser in this interface;
        /// PrinterNativeCommandsServiceBase declares ParseErrorInformation as an additional
        /// abstract member.
        /// </summary>
        SystemInformation ParseSystemInformation(IList<byte> response);
        StatusInformation ParseStatusInformation(IList<byte> response);
        MemorySpaceInformation ParseMemorySpaceInformation(IList<byte> response);
    }
}
