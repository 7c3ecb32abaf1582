/*
 * Reads clipboard data by format name; GetData accepts only reference types.
 */
namespace Ralsalor.Core.Services
{
    public interface IDataObjectWrapper
    {
        T GetData<T>(string format) where T : class;
        bool GetDataPresent(string format);
    }
}
