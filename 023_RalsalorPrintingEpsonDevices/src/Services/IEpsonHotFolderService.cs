/*
 * Manages a hot folder directory: callers can validate the stored directory or a given one, read
 * it, set it, write a PDF document under a file name and ask whether a file name is present.
 */
using PdfSharpCore.Pdf;

namespace Ralsalor.Printing.EpsonDevices.Services
{
    public interface IEpsonHotFolderService
    {
        bool Validate();

        bool Validate(string directory);

        string GetDirectory();

        void SetDirectory(string directory);

        bool WriteFile(string fileName, PdfDocument document);

        bool ContainsFile(string fileName);
    }
}
