/*
 * Code-behind for a canvas whose content is defined in markup.
 */
using System.Windows.Controls;

namespace Ralsalor.Ribbon.Views
{
    public partial class StopwatchCanvas : Canvas
    {
        public StopwatchCanvas()
        {
            this.InitializeComponent();
        }
    }
}
