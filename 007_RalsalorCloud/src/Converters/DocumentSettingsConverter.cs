/*
 * Packs document settings into one int and back: bit 0 holds CenterLine, bit 1 UnderLine, bits 2–5
 * FullCutSettings, bits 6–9 HalfCutSettings and bits 10–18 MarkerOrientation.
 */
using Ralsalor.Domain.Entities;

namespace Ralsalor.Cloud.Converters
{
    public class DocumentSettingsConverter : IDocumentSettingsConverter
    {
        private const int CenterLineMask = 1;
        private const int UnderLineMask = 2;
        private const int FullCutSettingsMask = 60;
        private const int HalfCutSettingsMask = 960;
        private const int MarkerOrientationMask = 523264;

        public int ConvertToMask(IDocumentSettings settings)
        {
            // A null CenterLine or UnderLine packs as 0 and reads back as false. Example: true,
            // false, 3, 1, 2 gives 1 | 12 | 64 | 2048 = 2125.
            return ((settings.CenterLine != null && (bool) settings.CenterLine) ? CenterLineMask : 0)
                   | ((settings.UnderLine != null && (bool) settings.UnderLine) ? 1 : 0) << 1
                   | settings.FullCutSettings << 2
                   | settings.HalfCutSettings << 6
                   | settings.MarkerOrientation << 10;
        }

        public IDocumentSettings ConvertFromMask(int mask)
        {
            // A field comes back unchanged only if it fits its bits: 0–15 for the two cut settings
            // and 0–511 for MarkerOrientation. Wider values overlap the next field.
            var cl = mask & CenterLineMask;
            var ul = (mask & UnderLineMask) >> 1;
            var fcs = (mask & FullCutSettingsMask) >> 2;
            var hcs = (mask & HalfCutSettingsMask) >> 6;
            var mo = (mask & MarkerOrientationMask) >> 10;
            return new DocumentSettings
            {
                CenterLine = cl == CenterLineMask,
                UnderLine = ul == 1,
                FullCutSettings = fcs,
                HalfCutSettings = hcs,
                MarkerOrientation = mo
            };
        }
    }
}
