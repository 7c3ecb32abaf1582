/*
 * Builds business-model data rows by passing the front and back row counts and the cell strings
 * unchanged to the DataRow constructor.
 */
using Ralsalor.Core.DataImport;
using Ralsalor.DataImport.ViewModels.Steps;
using DataRow = Ralsalor.Business.Model.DataReaders.DataRow;

namespace Ralsalor.DataImport.Factories
{
    public class DataRowFactory : IDataRowFactory
    {
        public IDataRow CreatFor(int frontRows, int backRows, params string[] data)
        {
            return new DataRow(frontRows, backRows, data);
        }
    }
}
