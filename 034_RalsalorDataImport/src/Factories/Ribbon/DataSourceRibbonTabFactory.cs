/*
 * Produces the ribbon tabs for a printer: one editor tab, titled from resources, that holds the
 * open-data-source group built by the injected group factory. The class implements both the
 * specific and the general tab-factory interfaces, so it can be resolved through either one.
 */
using System.Collections.Generic;
using Ralsalor.Core.Factories;
using Ralsalor.Core.ViewModels;
using Ralsalor.DataImport.Properties;

namespace Ralsalor.DataImport.Factories.Ribbon
{
    public class DataSourceRibbonTabFactory : IDataSourceRibbonTabFactory, IRibbonTabFactory
    {
        private readonly IDataSourceGroupFactory _dataSourceGroupFactory;

        public DataSourceRibbonTabFactory(IDataSourceGroupFactory dataSourceGroupFactory)
        {
            _dataSourceGroupFactory = dataSourceGroupFactory;
        }

        /// <summary>
        /// Each call builds a new group and a new tab, and the returned list holds exactly that one
        /// tab.
        /// </summary>
        public IList<IRibbonTabViewModel> CreateFor(int printerId)
        {
            var openDataSourceRibbonGroup = _dataSourceGroupFactory.CreateOpenDataSourceRibbonGroup();

			var editTab = new EditorRibbonTabViewModel(printerId, Resources.DataSourceRibbonTab,
                new[]
                {
                    openDataSourceRibbonGroup
                }
            );
			return new List<IRibbonTabViewModel>
			{
				editTab
			};
		}
    }
}
