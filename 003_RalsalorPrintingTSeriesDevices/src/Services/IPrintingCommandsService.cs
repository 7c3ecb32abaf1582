/*
 * Contract that turns media, print and document settings, or frame and text box templates, or line
 * text, into raw byte lists for the printer.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Printing.TSeriesDevices.Services
{
    public interface IPrintingCommandsService
    {
        IList<byte> PrintCommand(
            int mediaId,
            IPrintSettings printSettings,
            IDocumentSettings documentSettings,
            int documentCopies);

        IList<byte> CreateTemplateCommandsSet(
            IFrameSettings frameSettings,
            ITextBoxSettings textBoxSettings,
            int lineNumber);

        /// <summary>
        /// Because of params, callers can pass line strings directly; with none given, lines is an
        /// empty array.
        /// </summary>
        IList<byte> CreateLinesDataCommandSet(
            int markerQuantity,
            params string[] lines);
    }
}
