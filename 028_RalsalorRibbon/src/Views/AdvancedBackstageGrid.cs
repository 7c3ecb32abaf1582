/*
 * Grid exposing the WPF IsVisible value through IAdvancedBackstageGrid so Loaded handlers can
 * check visibility.
 */
using Ralsalor.Core.Views;
using System.Windows.Controls;

namespace Ralsalor.Ribbon.Views
{
    public class AdvancedBackstageGrid : Grid, IAdvancedBackstageGrid
    {
        public AdvancedBackstageGrid()
        {
        }

        bool IAdvancedBackstageGrid.IsVisible => IsVisible;
    }
}
