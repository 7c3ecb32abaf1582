/*
 * Base contract for each wizard step: its number, title and description, active and visible flags,
 * the shared DataImportContext and the step's rows. SetContext takes another step as its source,
 * and UpdateContext takes no arguments.
 */
using Ralsalor.DataImport.ViewModels.Context;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using Ralsalor.Core.TemplateSelectors;
using Telerik.Windows.Data;
using DataRow = Ralsalor.Business.Model.DataReaders.DataRow;

namespace Ralsalor.DataImport.ViewModels.Steps
{
    public interface IDataImportStepViewModel
        :IDataTemplateNameProvider
    {
        bool IsActive { get; set; }
        Byte StepNo { get; }
        string Title { get; }
        string Description { get; }
        IDataImportContext DataImportContext { get; set; }

        void UpdateContext();
        void SetContext(IDataImportStepViewModel stepViewModel);

        bool IsVisible { get; set; }


        ObservableCollection<DataRow> Rows { get; }
    }
}
