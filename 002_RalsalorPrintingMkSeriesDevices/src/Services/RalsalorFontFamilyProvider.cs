using System;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public class RalsalorFontFamilyProvider : IRalsalorFontFamilyProvider
    {
        private FontFamily _symbolFamily;

        /// <summary>
        /// Loads the symbol font once from the Ralsalor.Resources assembly and caches it. A null
        /// result is not cached, so the load is retried on the next access.
        /// </summary>
        public FontFamily RalsalorSymbolFont
        {
            get
            {
                if (_symbolFamily != null)
                {
                    return _symbolFamily;
                }

                Assembly assembly = Assembly.Load("Ralsalor.Resources");
                var rm = new ResourceManager("Ralsalor.Resources.g", assembly);
                using (Stream stream = rm.GetStream("fonts/ralsalorsymbol.ttf", CultureInfo.InvariantCulture))
                {
                    _symbolFamily = LoadFontFamily(stream);
                    return _symbolFamily;
                }
            }
        }

        private static FontFamily LoadFontFamily(byte[] buffer)
        {
            // The font data is copied into unmanaged memory that is never freed, because GDI+
            // keeps reading it for as long as the font is in use.
            GCHandle fontData = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                IntPtr bufferPtr = Marshal.AllocCoTaskMem(buffer.Length);
                Marshal.Copy(buffer, 0, bufferPtr, buffer.Length);

                var pfc = new PrivateFontCollection();
                pfc.AddMemoryFont(bufferPtr, buffer.Length);

                // Assumes the font data defines at least one family; if it defines none, indexing
                // throws.
                return pfc.Families[0];
            }
            finally
            {
                fontData.Free();
            }
        }

        private static FontFamily LoadFontFamily(Stream stream)
        {
            byte[] buffer = new byte[stream.Length];
            // A short read returns null instead of passing a partial font to GDI+.
            if (stream.Read(buffer, 0, buffer.Length) != buffer.Length)
            {
                // Bad font file
                return null;
            }
            return LoadFontFamily(buffer);
        }
    }
}
