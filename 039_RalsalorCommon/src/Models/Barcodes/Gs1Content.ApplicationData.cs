/*
 * Part of Gs1Content whose constructor starts Data as an empty list, so Data is non-null after
 * construction.
 */
using System.Collections.Generic;

namespace Ralsalor.Common.Models.Barcodes
{
    public partial class Gs1Content
    {
        public Gs1Content()
        {
            Data = new List<Gs1ApplicationData>();
        }

        public List<Gs1ApplicationData> Data { get; set; }
    }
}
