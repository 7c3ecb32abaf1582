/*
 * Declares packing document settings into an integer mask and back.
 */
using Ralsalor.Domain.Entities;

namespace Ralsalor.Cloud.Converters
{
    public interface IDocumentSettingsConverter
    {
        int ConvertToMask(IDocumentSettings settings);
        IDocumentSettings ConvertFromMask(int mask);
    }
}
