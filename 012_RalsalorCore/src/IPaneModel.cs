/*
 * Reports a pane's docked position as a Telerik DockState.
 */
using System.Linq.Expressions;
using Telerik.Windows.Controls.Docking;

namespace Ralsalor.Core
{
    public interface IPaneModel
    {
        DockState Position { get; }
    }
}
