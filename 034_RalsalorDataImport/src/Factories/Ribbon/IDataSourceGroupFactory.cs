/*
 * Contract for building the ribbon group that opens data sources.
 */
using Ralsalor.Core.ViewModels;

namespace Ralsalor.DataImport.Factories.Ribbon
{
    public interface IDataSourceGroupFactory
    {
        RibbonGroupViewModel CreateOpenDataSourceRibbonGroup();

    }
}
