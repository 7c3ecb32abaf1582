/*
 * Creates a disposable reader wrapper over a given file stream.
 */
using System.IO;

namespace Ralsalor.Business.Service.DataReaders
{
    public interface IExcelReaderFactoryWrapper
    {
        IExcelDataReaderWrapper CreateReader(Stream fileStream);
    }
}
