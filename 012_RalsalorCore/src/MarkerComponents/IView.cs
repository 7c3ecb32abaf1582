using System.Windows;

namespace Ralsalor.Core.MarkerComponents
{
    /// <summary>
    /// Base interface for views that are added to shell by some elements e.g. RadPane
    /// </summary>
    public interface IView
    {
        /// <summary>
        /// The element the shell places inside its hosting control, such as a RadPane.
        /// </summary>
        UIElement ViewElement { get; }
    }
}
