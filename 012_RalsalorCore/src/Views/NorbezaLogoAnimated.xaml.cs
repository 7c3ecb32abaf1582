using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Ralsalor.Core.Views
{
    /// <summary>
    /// Interaction logic for NorbezaLogoAnimated.xaml
    /// </summary>
    public partial class NorbezaLogoAnimated : UserControl
    {
        public NorbezaLogoAnimated()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The storyboard is a keyed resource of the root grid; the markup compiler makes no field
        /// for a resource's x:Name.
        /// </summary>
        private Storyboard GridStoryboard => (Storyboard)((FrameworkElement)Content).Resources["GridStoryboard"];

        /// <summary>
        /// The storyboard runs only while the logo is visible, so a hidden logo uses no animation
        /// clock.
        /// </summary>
        private void UIElement_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                GridStoryboard.Begin();
                return;
            }

            GridStoryboard.Stop();
        }

        /// <summary>
        /// Removes the storyboard's effects on unload so the animation does not hold the elements.
        /// </summary>
        private void FrameworkElement_OnUnloaded(object sender, RoutedEventArgs e)
        {
            GridStoryboard.Remove();
        }
    }
}
