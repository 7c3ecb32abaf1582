/*
 * Hands out connection view models for CSV, Excel and Winsign sources, each produced by an
 * injected delegate, so the factory itself holds no state beyond those three delegates.
 */
using System;
using Ralsalor.DataImport.ViewModels.Context;

namespace Ralsalor.DataImport.Factories
{
    public class DataSourceConnectionViewModelFactory : IDataSourceConnectionViewModelFactory
    {
        private readonly Func<ICsvConnectionViewModel> _createCsvConnectionViewModel;
        private readonly Func<IExcelConnectionViewModel> _createExcelConnectionViewModel;
        private readonly Func<IWinsignConnectionViewModel> _createWinsignConnectionViewModel;

        public DataSourceConnectionViewModelFactory(
            Func<ICsvConnectionViewModel> createCsvConnectionViewModel,
            Func<IExcelConnectionViewModel> createExcelConnectionViewModel,
            Func<IWinsignConnectionViewModel> createWinsignConnectionViewModel)
        {
            _createCsvConnectionViewModel = createCsvConnectionViewModel;
            _createExcelConnectionViewModel = createExcelConnectionViewModel;
            _createWinsignConnectionViewModel = createWinsignConnectionViewModel;
        }

        /// <summary>
        /// This is an expression-bodied property, so each read invokes the delegate again, and two
        /// reads can yield two separate view models depending on what the delegate returns.
        /// </summary>
        public ICsvConnectionViewModel CreateCsvConnectionViewModel => _createCsvConnectionViewModel();

        public IExcelConnectionViewModel CreateExcelConnectionViewModel => _createExcelConnectionViewModel();

        /// <summary>
        /// The device id is assigned to PrinterId after creation, so callers receive a Winsign
        /// connection already bound to that printer.
        /// </summary>
        public IWinsignConnectionViewModel CreateWinsignConnectionViewModel(int deviceId)
        {
            var connection = _createWinsignConnectionViewModel();
            connection.PrinterId = deviceId;
            return connection;
        }
    }
}
