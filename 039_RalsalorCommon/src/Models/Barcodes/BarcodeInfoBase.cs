/*
 * Base for barcode info classes whose length and checksum checks accept any text by default.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Common.Models.Barcodes
{
    public abstract class BarcodeInfoBase
    {
        public virtual bool CheckLength(string text) => true;
        public virtual bool CheckChecksum(string text, IBarcodeSettings settings) => true;
    }
}
