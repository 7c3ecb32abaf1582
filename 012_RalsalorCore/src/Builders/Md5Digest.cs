using System;
using System.Security.Cryptography;

namespace Ralsalor.Core.Builders
{
    /// <summary>
    /// Incremental MD5: data is fed with BlockUpdate and the 16-byte digest is written by DoFinal,
    /// after which the digest starts over.
    /// </summary>
    public sealed class Md5Digest
    {
        private readonly MD5 _md5 = MD5.Create();

        public int GetDigestSize() => _md5.HashSize / 8;

        public void BlockUpdate(byte[] input, int inOff, int length)
        {
            _md5.TransformBlock(input, inOff, length, null, 0);
        }

        /// <summary>
        /// Writes the digest into output at outOff and returns the number of bytes written.
        /// </summary>
        public int DoFinal(byte[] output, int outOff)
        {
            _md5.TransformFinalBlock(Array.Empty<byte>(), 0, 0);
            var hash = _md5.Hash;
            Array.Copy(hash, 0, output, outOff, hash.Length);
            _md5.Initialize();
            return hash.Length;
        }
    }
}
