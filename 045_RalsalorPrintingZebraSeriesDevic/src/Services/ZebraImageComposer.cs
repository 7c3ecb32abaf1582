/*
 * Turns a bitmap, read as eight pixels per byte, into a run-length compressed stream of hex
 * nibbles for Zebra graphic data. The pixel buffer is copied out and cut into rows trimmed to the
 * pixel width, and the bits past the last pixel are set. Each byte is then inverted and split into
 * two nibbles. Runs of equal nibbles become repeat-count letters followed by the nibble's hex
 * digit.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using Ralsalor.Printing.GridReliant.Extensions;
namespace Ralsalor.Printing.ZebraSeriesDevices.Services
{
    public class ZebraImageComposer : IZebraImageComposer
    {
        private const int MaxRun = 400;
        public byte[] CryptImage(Image image)
        {
            // The cast throws InvalidCastException when the image is not a Bitmap.
            var imageAsByteBat = CreateBAT((Bitmap)image);
            var result = new List<byte>();
            byte oldByte = 0;
            int amount = 0;
            foreach (var resultByte in imageAsByteBat
                .SelectMany(x => x)
                .Select(x => new byte[] { (byte)(~x >> 4 & 0x0F), (byte)(~x & 0x0F) })
                .SelectMany(_ => _))
            {
                // amount is zero only before the first nibble, which opens the first run; a
                // different nibble flushes the current run and starts a new one at count 1.
                if (amount == 0)
                {
                    oldByte = resultByte;
                    ++amount;
                }
                else if (oldByte == resultByte)
                {
                    ++amount;
                }
                else
                {
                    result.AddRange(this.EncodeRun(oldByte, amount));
                    oldByte = resultByte;
                    amount = 1;
                }
            }
            // Flushes the last run; if there are no bytes, this still writes a single '0' digit.
            result.AddRange(this.EncodeRun(oldByte, amount));
            return result.ToArray();
        }
        /// <summary>
        /// Writes the repeat count for count copies of the nibble, then its hex digit. A run of 1 is just
        /// the digit. Example: count = 845 gives "zz" (800), then 'h' (40) and 'K' (5), then the
        /// digit.
        /// </summary>
        private IEnumerable<byte> EncodeRun(byte nibble, int count)
        {
            var result = new List<byte>();
            if (count > 1)
            {
                int fullBlocks = count / MaxRun;
                int remainder = count % MaxRun;
                result.AddRange(Enumerable.Repeat((byte)this.codingLetters[MaxRun], fullBlocks));
                foreach (var encodingLetter in this.codingLetters)
                {
                    if (remainder >= encodingLetter.Key)
                    {
                        result.Add((byte)encodingLetter.Value);
                        remainder -= encodingLetter.Key;
                    }
                }
            }
            // Convert.ToString with base 16 yields a lowercase digit, '0' to 'f'.
            result.Add((byte)Convert.ToString(nibble & 0x0F, 16)[0]);
            return result;
        }
        /// <summary>
        /// Lowercase letters stand for multiples of 20, from 20 ('g') to 400 ('z'), and uppercase
        /// letters for 1 ('G') to 19 ('Y'). The entries are written largest first, so a remainder
        /// below 400 takes at most one lowercase and one uppercase letter.
        /// </summary>
        private readonly Dictionary<int, char> codingLetters = new Dictionary<int, char>
        {
            {MaxRun, 'z'},
            {MaxRun - 20, 'y'},
            {MaxRun - 40, 'x'},
            {MaxRun - 60, 'w'},
            {MaxRun - 80, 'v'},
            {MaxRun - 100, 'u'},
            {MaxRun - 120, 't'},
            {MaxRun - 140, 's'},
            {MaxRun - 160, 'r'},
            {MaxRun - 180, 'q'},
            {MaxRun - 200, 'p'},
            {MaxRun - 220, 'o'},
            {MaxRun - 240, 'n'},
            {MaxRun - 260, 'm'},
            {MaxRun - 280, 'l'},
            {MaxRun - 300, 'k'},
            {MaxRun - 320, 'j'},
            {MaxRun - 340, 'i'},
            {MaxRun - 360, 'h'},
            {MaxRun - 380, 'g'},
            {19, 'Y'},
            {18, 'X'},
            {17, 'W'},
            {16, 'V'},
            {15, 'U'},
            {14, 'T'},
            {13, 'S'},
            {12, 'R'},
            {11, 'Q'},
            {10, 'P'},
            {9, 'O'},
            {8, 'N'},
            {7, 'M'},
            {6, 'L'},
            {5, 'K'},
            {4, 'J'},
            {3, 'I'},
            {2, 'H'},
            {1, 'G'}
        };
        private static IEnumerable<byte[]> CreateBAT(Bitmap bitmap)
        {
            // Bytes per row that hold real pixels, at eight pixels per byte; a width of 10 gives
            // 2.
            var borderShift = (bitmap.Width + 7) / 8;
            var bytes = GetBytesFrom(bitmap);
            var lineLength = bytes.Length / bitmap.Height;
            var rows = from byteLine in bytes.Slice(lineLength)
                       select byteLine.Take(borderShift).ToArray();
            var result = rows.ToList();
            // Count of real pixel bits in the last byte. Width 10 gives 8 - (16 - 10) = 2, so the
            // mask 0xFF >> 2 = 0x3F sets the six padding bits. Width 16 gives 8, a mask of 0 that
            // changes nothing.
            var remainder = 8 - (borderShift * 8 - bitmap.Width);
            foreach (var resultRow in result)
            {
                resultRow[borderShift - 1] |= (byte)(0xFF >> remainder);
            }
            return result;
        }
        private static byte[] GetBytesFrom(Bitmap bitmap)
        {
            var rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            var lockBitsData = bitmap.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadOnly, bitmap.PixelFormat);
            var ptr = lockBitsData.Scan0;
            // Abs keeps the size positive for a negative stride; the copy includes per-row padding
            // that CreateBAT trims away.
            int size = Math.Abs(lockBitsData.Stride) * bitmap.Height;
            var pixelBytes = new byte[size];
            Marshal.Copy(ptr, pixelBytes, 0, size);
            bitmap.UnlockBits(lockBitsData);
            return pixelBytes;
        }
    }
}
