/*
 * View model for one marker setting bound to an import column. It tracks change and validation
 * state, the selected column with a remove command, the value, heading and description, and a
 * manual edit mode.
 */
using System.Collections.Generic;
using Prism.Commands;
using Ralsalor.Core.Factories;
using Ralsalor.Core.TemplateSelectors;
using Ralsalor.Core.Views.Behavior;

namespace Ralsalor.Core.DataImport
{
    public interface IMarkerSettingsViewModel : IDataTemplateNameProvider
    {
        bool IsChanged { get; }
        bool IsValid { get; set; }
        IList<string> ValidationErrors { get; }

        bool IsColumnSelected { get; }
        bool IsNoColumnSelected { get; }

        string ColumnName { get; }
        IRadColumnViewModel SelectedColumn { get; set; }

        DelegateCommand RemoveSelectedColumnCommand { get; }

        ISettingsValue Value { get; }
        string Heading { get; }
        string Description { get; }
        bool IsEnabled { get; set; }

        DelegateCommand StartManualEditCommand { get; }
        bool IsInManualEdit { get; set; }

        /// <summary>
        /// Takes WPF drag arguments, so a view can forward a drop event straight to it.
        /// </summary>
        void DropColumn(object sender, System.Windows.DragEventArgs e);
    }
}
