/*
 * Builds byte sequences for T-series printers by concatenating native commands from
 * ITSeriesPrinterNativeCommandsService; subclasses supply the full print command.
 * CreateTemplateCommandsSet sets up text orientation, frame, font, lines, spacing and marker size
 * for one template. CreateLinesDataCommandSet produces the copy count followed by the text lines.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Printers.TSeries.Services;

namespace Ralsalor.Printing.TSeriesDevices.Services
{
   public abstract class PrintingCommandsServiceBase : IPrintingCommandsService
   {
      private readonly ITSeriesPrinterNativeCommandsService _printerNativeCommandsService;

      protected PrintingCommandsServiceBase(ITSeriesPrinterNativeCommandsService printerNativeCommandsService)
      {
         _printerNativeCommandsService = printerNativeCommandsService;
      }

      public abstract IList<byte> PrintCommand(int mediaId, IPrintSettings printSettings, IDocumentSettings documentSettings, int documentCopies);

      public IList<byte> CreateTemplateCommandsSet(IFrameSettings frameSettings, ITextBoxSettings textBoxSettings, 
                                                   int lineNumber)
      {
         // Commands are appended in this order and returned as one sequence. The line count is set
         // to 1 before the font size and to lineNumber after it.
         var template = new List<byte>(_printerNativeCommandsService.TextOrientationCommand(textBoxSettings.Orientation));
         template.AddRange(_printerNativeCommandsService.FrameTypeCommand(frameSettings.FrameType));
         template.AddRange(_printerNativeCommandsService.SetLinesCommand(1));
         template.AddRange(_printerNativeCommandsService.FontSizeCommand(textBoxSettings.FontSize, textBoxSettings.FontWidth));
         template.AddRange(_printerNativeCommandsService.SetLinesCommand(lineNumber));
         template.AddRange(_printerNativeCommandsService.SpacingCommand(textBoxSettings.Spacing));
         template.AddRange(_printerNativeCommandsService.MarkerSizeCommand(frameSettings.MarginMode, frameSettings.Width,
                                                                           frameSettings.Left, frameSettings.Alignment));
         return template;
      }

      public IList<byte> CreateLinesDataCommandSet(int markerQuantity, params string[] lines)
      {
         // The copies command comes first, then each line's text, with a new-line command between
         // lines but not before the first or after the last. Example: lines "A" and "B" give
         // copies, text A, new line, text B. With no lines, only the copies command is returned.
         var isFirst = true;
         var dataCommands = new List<byte>(_printerNativeCommandsService.MarkerCopiesCommand(markerQuantity));
         foreach (var line in lines)
         {
            if (isFirst)
            {
               isFirst = false;
            }
            else
            {
               dataCommands.AddRange(_printerNativeCommandsService.NewLineCommand);
            }
            dataCommands.AddRange(_printerNativeCommandsService.LineTextCommand(line));
         }
         return dataCommands;
      }
   }
}
