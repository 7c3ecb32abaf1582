/*
 * Returns Application.Current on every read rather than caching it.
 */
using System.Windows;

namespace Ralsalor.CompositePresentation.Registry
{
    public class ApplicationWrapper : IApplicationWrapper
    {
        public Application Current { get { return Application.Current; } }
    }
}
