using System.Globalization;
using System.Text;

namespace Ralsalor.Core.Builders
{
    public class Md5HashBuilder : IMd5HashBuilder
    {
        public string BuildFor(byte[] data)
        {
            var md5 = new Md5Digest();
            var hash = new byte[md5.GetDigestSize()];
            // A null array throws here. Only the string overload maps null to an empty string.
            md5.BlockUpdate(data, 0, data.Length);
            md5.DoFinal(hash, 0);
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < hash.Length; i++)
            {
                // X2 gives two uppercase hex digits per byte, so the 16-byte MD5 digest becomes 32
                // characters.
                sBuilder.Append(hash[i].ToString("X2", CultureInfo.InvariantCulture));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }

        public string BuildFor(string data)
        {
            if (data == null) return string.Empty;
            // UTF-8 encoding keeps ASCII text byte-for-byte and gives distinct bytes to other
            // characters, so strings that differ only in those characters get different hashes.
            var bytes = Encoding.UTF8.GetBytes(data);
            return BuildFor(bytes);
        }
    }
}
