/*
 * Code-behind for a XAML resource dictionary; the constructor loads its markup through
 * InitializeComponent.
 */
using System.Windows;

namespace Ralsalor.Printing.TSeriesDevices.View
{
    public partial class TSeriesTemplates : ResourceDictionary
    {
        public TSeriesTemplates()
        {
            InitializeComponent();
        }
    }
}
