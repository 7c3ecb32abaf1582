/*
 * Code-behind of a XAML resource dictionary. Its handlers drag a data column from the marker
 * step's column list and hand the drop to the setting under the pointer. The column view model is
 * the drag payload, keyed by the full name of its interface.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ralsalor.Core.DataImport;
using Ralsalor.Core.Views.Behavior;

namespace Ralsalor.DataImport.View
{
    /// <summary>
    /// Lets a data column be dragged from the marker step's column list onto a marker setting.
    /// </summary>
    public partial class DataImportStepTemplates : ResourceDictionary
    {
        public DataImportStepTemplates()
        {
            InitializeComponent();
        }

        private void OnColumnDragStart(object sender, MouseEventArgs e)
        {
            // Mouse movement without the left button held starts no drag.
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            var list = (ItemsControl)sender;
            // Maps the element under the pointer to the list item that holds it, whose DataContext
            // is the column being dragged.
            var container = ItemsControl.ContainerFromElement(list, e.OriginalSource as DependencyObject) as FrameworkElement;
            if (container?.DataContext is IRadColumnViewModel column)
            {
                DragDrop.DoDragDrop(list, new DataObject(typeof(IRadColumnViewModel).FullName, column), DragDropEffects.Link);
            }
        }

        private void OnSettingDrop(object sender, DragEventArgs e)
        {
            (((FrameworkElement)sender).DataContext as IMarkerSettingsViewModel)?.DropColumn(sender, e);
        }
    }
}
