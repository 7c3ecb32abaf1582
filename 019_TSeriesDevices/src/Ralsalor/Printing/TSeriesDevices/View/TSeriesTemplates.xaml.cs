/*
 * Code-behind for a WPF ResourceDictionary that has only an empty constructor.
 */
using System.Windows;

namespace Ralsalor.Printing.TSeriesDevices.View
{
    public class TSeriesTemplates : ResourceDictionary
    {
        public TSeriesTemplates()
        {
        }
    }
}
