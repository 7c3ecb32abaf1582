using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using Ralsalor.Rendering.Drawing;

namespace Ralsalor.Printing.GridReliant.Services
{
    /// <summary>Provides Ralsalor Font families.</summary>
    public class RalsalorFontFamilyProvider : IRalsalorFontFamilyProvider
    {
        // Kept for the program's life: the families it hands out are freed with it once it is
        // finalized.
        private static readonly PrivateFontCollection PrivateFonts = new PrivateFontCollection();
        private FontFamily _ralsalorSymbolFont;

        /// <summary>Gets the Ralsalor symbol font family.</summary>
        public FontFamily RalsalorSymbolFont
        {
            // The font is loaded once and then cached. The field is not locked, so concurrent
            // first calls may each load it.
            get
            {
                if (_ralsalorSymbolFont != null)
                {
                    return _ralsalorSymbolFont;
                }

                var assembly = Assembly.Load("Resources");
                var manager = new ResourceManager("Resources.Fonts", assembly);
                // "PMK45" is the resource name of the font stream inside the "Resources"
                // assembly's Fonts table.
                using (var fontStream = manager.GetStream("PMK45", System.Globalization.CultureInfo.InvariantCulture))
                {
                    _ralsalorSymbolFont = GetPrivateFontFamily(fontStream);
                    return _ralsalorSymbolFont;
                }
            }
        }

        private static FontFamily GetPrivateFontFamily(byte[] fontData)
        {
            // The font data is copied into unmanaged memory that is never freed, because GDI+
            // keeps reading it for as long as the font is in use.
            var fontPtr = GCHandle.Alloc(fontData, GCHandleType.Pinned);
            try
            {
                var data = Marshal.AllocCoTaskMem(fontData.Length);
                Marshal.Copy(fontData, 0, data, fontData.Length);
                PrivateFonts.AddMemoryFont(data, fontData.Length);
                // The font resource is expected to contain at least one family, and the first one
                // is used.
                return PrivateFonts.Families[0];
            }
            finally
            {
                fontPtr.Free();
            }
        }

        private static FontFamily GetPrivateFontFamily(Stream fontStream)
        {
            var fontData = new byte[fontStream.Length];
            // A single Read call that returns fewer bytes makes this return null, so the property
            // can yield null. That null is not cached.
            if (fontStream.Read(fontData, 0, fontData.Length) != fontData.Length)
            {
                return null;
            }
            
            return GetPrivateFontFamily(fontData);
        }
    }
}
