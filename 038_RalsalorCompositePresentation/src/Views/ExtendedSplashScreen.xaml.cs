namespace Ralsalor.CompositePresentation.Views
{
    /// <summary>
    /// Splash window shown on its own thread while the shell and the modules start.
    /// </summary>
    public partial class ExtendedSplashScreen
    {
        public ExtendedSplashScreen(ExtendedSplashScreenViewModel viewModel)
        {
            DataContext = viewModel;
            InitializeComponent();
        }
    }
}
