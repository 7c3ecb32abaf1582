using System.Windows;

namespace Ralsalor.CompositePresentation.Registry
{
    /// <summary>
    /// Интерфейс, который позволяет профиксировать *Current* приложения.
    /// </summary>
    public interface IApplicationWrapper {
        /// <summary>
        /// Going through this property lets tests supply an application instead of the static one.
        /// </summary>
        Application Current { get; }
    }
}
