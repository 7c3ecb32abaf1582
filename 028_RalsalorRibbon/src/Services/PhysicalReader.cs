/*
 * Builds a short identifier in the 36 digits of LETTERS from the disk's identification data.
 * GetPhysicalHash asks the drive wrapper for a handle and then raw info bytes, returning
 * "NOT_FOUND" when either is missing. Otherwise it takes the last non-empty NUL-separated ASCII
 * segment, trims dots, keeps only letters and passes the result to CreatePhysicalHash, which
 * hashes it and writes the hash in those digits.
 */
using Ralsalor.Core.Services;
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Ralsalor.Ribbon.Services
{
    /// <summary>
    /// Provides Physical hash based on physical disk id.
    /// </summary>
    public class PhysicalReader : IPhysicalReader
    {
        private readonly IPhysicalDriveWrapper driveWrapper;

        private readonly Regex lettersOnlyRegex = new Regex("[^a-zA-Z]");

        private readonly char[] splitSeparators = { '\0' };

        /// <summary>
        /// Maps each position in LETTERS to its character, so 0 gives '0' and 10 gives 'A'.
        /// </summary>
        private readonly System.Collections.Generic.IDictionary<int, char> letterIndices;

        private const int MAX_HASH_VALUE = 1679615;

        private const string LETTERS = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        public PhysicalReader(IPhysicalDriveWrapper physicalDriveWrapper)
        {
            this.driveWrapper = physicalDriveWrapper;

            // Fill dictionary
            this.letterIndices = LETTERS.ToDictionary(e => LETTERS.IndexOf(e));
        }

        /// <summary>
        /// Returns generated physical hash as string based on physical disk id.
        /// </summary>
        /// <returns></returns>
        public string GetPhysicalHash()
        {
            // Get drive handle
            var hDevice = this.driveWrapper.GetDriveHandle();

            const string NOT_FOUND = "NOT_FOUND";
            if (hDevice.Equals(IntPtr.Zero))
            {
                return NOT_FOUND;
            }

            var buffer = this.driveWrapper.GetDriveInfo(hDevice);
            if (buffer.Length == 0)
            {
                return NOT_FOUND;
            }
            
            var asString = Encoding.ASCII.GetString(buffer);
            // Bytes are read as ASCII and split on NUL characters, and only the last non-empty
            // piece is used.
            var parts = asString.Split(this.splitSeparators, StringSplitOptions.RemoveEmptyEntries).Last();
            var diskId = parts.Trim('.');
            // The regex removes every character that is not an ASCII letter, so digits and spaces
            // in the id do not affect the hash.
            var replaced = this.lettersOnlyRegex.Replace(diskId, string.Empty);

            // Calculate physical hash
            return this.CreatePhysicalHash(replaced);
        }

        private string CreatePhysicalHash(string diskId)
        {
            int lettersLength = LETTERS.Length;

            var result = new StringBuilder();

            // Calculate hash
            int key = diskId.GetHashCode();
            // The sign is dropped and the key reduced modulo MAX_HASH_VALUE before conversion.
            key = (key > 0 ? key : key * -1) % MAX_HASH_VALUE;
            // Repeated division by 36 yields digits least significant first, each inserted at the
            // front: key 37 gives remainder 1 then 1, producing "11", which is padded to "0011". A
            // key of 0 skips the loop and yields "0000".
            while (key != 0)
            {
                var c = key % lettersLength;
                key = key / lettersLength;
                result = result.Insert(0, this.letterIndices[c].ToString());
            }

            return result.ToString().PadLeft(4, '0'); // Pad to 4 chars
        }
    }
}
