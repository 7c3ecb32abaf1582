using System.Collections.Generic;
using System.Linq;
using Ralsalor.DataImport.Service;

namespace Ralsalor.DataImport.ViewModels.Context
{
    /// <summary>
    /// Workbook source. A new file lists its sheets and selects the first one.
    /// </summary>
    public class ExcelConnectionViewModel : ConnectionViewModelBase, IExcelConnectionViewModel
    {
        private readonly IExcelService _excelService;
        private string _fileName;
        private string _sheetName;
        private IList<string> _sheetNames;
        private bool _isColumnNamesInFirstRow;

        public ExcelConnectionViewModel(IExcelService excelService)
        {
            _excelService = excelService;
            _isColumnNamesInFirstRow = true;
        }

        public override string DataTemplateName => "ExcelConnectionTemplate";

        /// <summary>
        /// Valid once the file could be opened as a workbook with at least one sheet.
        /// </summary>
        public override bool IsValid => SheetNames != null && SheetNames.Count > 0;

        public string FileName
        {
            get => _fileName;
            set
            {
                if (value == _fileName)
                {
                    return;
                }

                _fileName = value;
                SheetNames = _excelService.GetSheetNamesFor(value);
                RaisePropertyChanged();
                SheetName = SheetNames?.FirstOrDefault();
            }
        }

        /// <summary>
        /// Null when the file is not a readable workbook.
        /// </summary>
        public IList<string> SheetNames
        {
            get => _sheetNames;
            private set => SetProperty(ref _sheetNames, value);
        }

        public string SheetName
        {
            get => _sheetName;
            set => SetProperty(ref _sheetName, value);
        }

        public bool IsColumnNamesInFirstRow
        {
            get => _isColumnNamesInFirstRow;
            set => SetProperty(ref _isColumnNamesInFirstRow, value);
        }
    }
}
