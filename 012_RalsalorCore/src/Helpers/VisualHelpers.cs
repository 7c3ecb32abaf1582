/*
 * Collects every descendant of a given type from the WPF visual tree by walking VisualTreeHelper
 * children recursively.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;


namespace Ralsalor.Core.Helpers
{
    public static class VisualHelpers
    {
        /// <summary>
        /// A parent that is not a DependencyObject is passed on as null.
        /// </summary>
        public static ICollection<T> GetVisualChildCollection<T>(object parent) where T : Visual
        {
            ICollection<T> visualCollection = new Collection<T>();
            GetVisualChildCollection(parent as DependencyObject, visualCollection);
            return visualCollection;
        }

        public static void GetVisualChildCollection<T>(DependencyObject parent, ICollection<T> visualCollection) where T : Visual
        {
            var count = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);

                // A matching child is added before its own descendants, and the search also
                // continues inside matching children. The result is depth-first pre-order and
                // includes nested matches; the parent itself is never added.
                if (child is T tChild)
                {
                    visualCollection.Add(tChild);
                }
                if (child != null)
                {
                    GetVisualChildCollection(child, visualCollection);
                }
            }
        }
    }
}
