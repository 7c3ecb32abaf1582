using System;

namespace Norbeza.Core.License
{
    /// <summary>
    /// Converts guids to a string representation and back.
    /// </summary>
    public interface IGuidConverter
    {
        /// <summary>
        /// Encodes a passed guid to its string representation
        /// </summary>
        /// <param name="data">Guid to encode</param>
        /// <returns>String representation</returns>
        string Encode(Guid data);

        /// <summary>
        /// Decodes a passed string to a valid guid
        /// </summary>
        /// <param name="encoded">String to decode</param>
        /// <returns>Valid guid or null</returns>
        Guid? Decode(string encoded);
    }
}
