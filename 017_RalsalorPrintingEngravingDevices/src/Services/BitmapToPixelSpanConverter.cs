/*
 * Turns a bitmap into one list of zero-bit spans per pixel row. The image is locked in a
 * 1-bit-per-pixel layout, and its rows are copied into a managed byte array. Each row is then
 * scanned for runs of zero bits, which become BlackPixelSpan entries. Every other row's list is
 * reversed, and the finished list is returned in reverse order, so the bottom row comes first and
 * is never one of the reversed rows.
 */
namespace Ralsalor.Printing.EngravingDevices.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Collections;
    using Model;

    public class BitmapToPixelSpanConverter : IBitmapToPixelSpanConverter
    {
        public IList<IBlackPixelSpanList> Convert(Bitmap bitmap)
        {
            Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            // Rows are padded to Stride bytes, so each row starts at a multiple of the absolute
            // stride, not of Width / 8.
            BitmapData bmpData = bitmap.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format1bppIndexed);
            IList<IBlackPixelSpanList> blackPixelSpanLists = new List<IBlackPixelSpanList>(bitmap.Height);

            // The starting direction depends on whether the height is even, so that after the
            // final reversal the output begins with a forward row. With Height 4 the flags per row
            // are true, false, true, false, and the output order 3, 2, 1, 0 gives false, true,
            // false, true.
            var isReversedScanline = 0 == (bitmap.Height % 2);

            try
            {
                int stride = bmpData.Stride;
                // A negative stride marks a bottom-up layout.
                int wholeStride = stride < 0 ? -stride : stride;

                int bytes = wholeStride * bitmap.Height;
                byte[] rgbValues = new byte[bytes];

                // Copy the RGB values into the array.
                // For a bottom-up layout the lowest address holds the last row.
                IntPtr source = stride < 0
                    ? IntPtr.Add(bmpData.Scan0, (bitmap.Height - 1) * stride)
                    : bmpData.Scan0;
                System.Runtime.InteropServices.Marshal.Copy(source, rgbValues, 0, rgbValues.Length);

                for (int y = 0; y < bitmap.Height; y++)
                {
                    // In the bottom-up case the copy starts at the last row, so row y sits at
                    // block Height - 1 - y of the array.
                    var linenumber = (stride < 0)
                        ? ((bitmap.Height - 1 - y) * wholeStride)
                        : y * wholeStride;
                    BlackPixelSpanList BlackPixelSpanList = new BlackPixelSpanList();
                    // Holds the start of the open run of zero bits, or -1 while none is open; bits
                    // 1, 0, 0, 1 give one span from 1 to 2.
                    int last = -1;
                    for (int x = 0; x < bitmap.Width; x++)
                    {
                        // x >> 3 picks the byte and 7 - (x & 7) picks the bit, most significant
                        // first; for x = 10 that is byte 1, shift 5.
                        var b = ((rgbValues[linenumber + (x >> 3)] >> (7 - (x & 7))) & 1);
                        if (b == 0)
                        {
                            if (last < 0)
                            {
                                last = x;
                            }
                        }
                        else
                        {
                            if (last >= 0)
                            {
                                BlackPixelSpanList.Add(new BlackPixelSpan(last, x - 1));
                                last = -1;
                            }
                        }
                    }

                    // A run still open at the end of the row closes at the last column.
                    if (last >= 0)
                    {
                        BlackPixelSpanList.Add(new BlackPixelSpan(last, bitmap.Width - 1));
                    }

                    BlackPixelSpanList.ForEach(e => e.Normalize());

                    if (isReversedScanline)
                    {
                        BlackPixelSpanList.ReverseSpans();
                    }

                    blackPixelSpanLists.Add(BlackPixelSpanList);
                    isReversedScanline = !isReversedScanline;
                }
            }
            finally
            {
                bitmap.UnlockBits(bmpData);
            }

            return blackPixelSpanLists.Reverse().ToList();
        }
    }
}
