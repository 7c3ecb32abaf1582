/*
 * WPF content control used as a component view for frame component view models, keeping its view
 * model in DataContext.
 */
using System.Windows.Controls;
using Ralsalor.NavigatorPane.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.NavigatorPane.Views.MarkerComponents
{
    /// <summary>
    /// Interaction logic for ShapeComponentView.xaml
    /// </summary>
    public partial class ShapeComponentView : ContentControl, IComponentView<IFrameComponentViewModel>
    {
        public ShapeComponentView()
        {
            InitializeComponent();
        }

        public IFrameComponentViewModel ViewModel
        {
            // A DataContext of another type throws InvalidCastException here, while null yields
            // null.
            get { return (IFrameComponentViewModel)DataContext; }
            set { DataContext = value; }
        }

        public System.Windows.UIElement ViewElement
        {
            // Exposes the control itself as its element.
            get { return this; }
        }

    }
}
