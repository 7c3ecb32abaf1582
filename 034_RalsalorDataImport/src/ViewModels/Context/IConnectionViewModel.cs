/*
 * Base contract for a data source connection in the wizard: validity, custom row range and row
 * merging, view flags and the marker settings it carries.
 */
using Ralsalor.Core.DataImport;
using Ralsalor.Core.TemplateSelectors;
using System;
using System.Windows;

namespace Ralsalor.DataImport.ViewModels.Context
{
    public interface IConnectionViewModel
        :IDataTemplateNameProvider
    {
        string MarkingDocumentTemplate { get; set; }

        bool IsValid { get; }
        bool CustomRange { get; set; }
        bool MergeRows { get; set; }
        /// <summary>
        /// Nullable, like FromRow and ToRow, matching the same-named members of
        /// IDataConnectionTemplate.
        /// </summary>
        Int32? MergeRowsNumber { get; set; }
        Int32? FromRow { get; set; }
        Int32? ToRow { get; set; }

        Boolean IsSingleStepView { get; }
        Boolean IsFilterRangeVisible { get; }

        Visibility RangeVisibility { get; }

        IMarkerSettingsContextBase Settings { get; set; }
    }
}
