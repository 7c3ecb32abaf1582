using System.Windows;

namespace Ralsalor.Core.Views.Behavior
{
    /// <summary>
    /// Builds the columns of one kind of grid control from an IColumnsViewModel.
    /// </summary>
    public interface IDynamicColumnsManager
    {
        void ManageColumns(DependencyObject source, DependencyPropertyChangedEventArgs e);
    }
}
