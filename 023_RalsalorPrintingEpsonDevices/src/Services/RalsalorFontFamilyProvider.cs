/*
 * Exposes the symbol font of a drawing-side provider through the generic PdfSharpCore-side
 * interface. Only TFont exactly equal to FontFamily is accepted and any other type throws
 * InvalidOperationException. After that check Unsafe.As just hands back the same FontFamily
 * reference typed as TFont.
 */
using Ralsalor.Rendering.Drawing;
using Ralsalor.Rendering.PdfSharpCore.Abstract;
using System;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace Ralsalor.Printing.EpsonDevices.Services
{
    public class RalsalorFontFamilyProvider : Ralsalor.Rendering.PdfSharpCore.Abstract.IRalsalorFontFamilyProvider
    {
        private readonly Ralsalor.Rendering.Drawing.IRalsalorFontFamilyProvider ralsalorFontFamilyProvider;

        public RalsalorFontFamilyProvider(Ralsalor.Rendering.Drawing.IRalsalorFontFamilyProvider ralsalorFontFamilyProvider)
        {
            this.ralsalorFontFamilyProvider = ralsalorFontFamilyProvider;
        }

        public TFont RalsalorSymbolFont<TFont>()
        {
            if (typeof(TFont) != typeof(FontFamily))
            {
                throw new InvalidOperationException("Generic parameter TFont is supported only with type " + typeof(FontFamily).FullName + ". Requested type was " + typeof(TFont).FullName);
            }

            return Unsafe.As<FontFamily, TFont>(ref Unsafe.AsRef(ralsalorFontFamilyProvider.RalsalorSymbolFont));
        }
    }
}
