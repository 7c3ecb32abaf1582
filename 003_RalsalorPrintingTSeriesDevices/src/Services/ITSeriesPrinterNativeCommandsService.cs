/*
 * Declares how raw printer command bytes are produced and how printer replies are read. Commands
 * without arguments are properties, and commands with settings are methods that return the encoded
 * bytes. Three parse methods turn a reply's bytes into typed information objects.
 */
using Ralsalor.Printing.TSeriesDevices.Responses;
using System.Collections.Generic;
using Norbeza.Core.Components.Enums;

namespace Ralsalor.Printing.TSeriesDevices.Services
{
	public interface ITSeriesPrinterNativeCommandsService
	{
		/// <summary>
		/// Argument-free commands are read-only properties, each giving its byte sequence as a
		/// list.
		/// </summary>
		IList<byte> DeleteAllCommand { get; }
		IList<byte> NewLineCommand { get; }
		IList<byte> NewPageCommand { get; }
		IList<byte> SystemInformationCommand { get; }
		IList<byte> StatusInformationCommand { get; }
		IList<byte> ErrorInformationCommand { get; }
		IList<byte> MemorySpaceInformationCommand { get; }
		/// <summary>
		/// Methods from here on encode their arguments, such as flags, sizes, enums, names or
		/// counts, into the returned byte list.
		/// </summary>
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
		/// Each parser takes the raw reply bytes and returns a typed result object.
		/// </summary>
		SystemInformation ParseSystemInformation(IList<byte> response);
		StatusInformation ParseStatusInformation(IList<byte> response);
		MemorySpaceInformation ParseMemorySpaceInformation(IList<byte> response);
	}
}
