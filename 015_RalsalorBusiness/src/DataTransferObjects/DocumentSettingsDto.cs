/*
 * Copies document settings from any IDocumentSettings into a plain mutable object that itself
 * implements the interface, so it can stand in wherever the source is expected.
 */
using Ralsalor.Domain.Entities;

namespace Ralsalor.Business.DataTransferObjects
{
    public class DocumentSettingsDto : IDocumentSettings
    {
        public int Id { get; set; }

        public int FullCutSettings { get; set; }

        public int HalfCutSettings { get; set; }

        public bool CenterLine { get; set; }

        public bool UnderLine { get; set; }

        public int MarkerOrientation { get; set; }

        public DocumentSettingsDto() {}

        public DocumentSettingsDto(IDocumentSettings documentSettings)
        {
            // A null source leaves every property at its default: zero for the ints and false for
            // the flags.
            if (documentSettings == null) return;
            
            Id = documentSettings.Id;
            FullCutSettings = documentSettings.FullCutSettings;
            HalfCutSettings = documentSettings.HalfCutSettings;
            CenterLine = documentSettings.CenterLine;
            UnderLine = documentSettings.UnderLine;
            MarkerOrientation = documentSettings.MarkerOrientation;
        }
    }
}
