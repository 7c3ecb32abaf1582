using Ralsalor.Core.Factories;

namespace Ralsalor.DataImport.Factories.Ribbon
{
    /// <summary>
    /// Supplies the data source ribbon tabs for a printer.
    /// </summary>
    public interface IDataSourceRibbonTabFactory : IRibbonTabFactory
    {
    }
}
