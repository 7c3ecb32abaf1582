/*
 * RadWindow host for the modal dialog, which Prism's dialog service drives through IDialogWindow,
 * with each interface member forwarding to the RadWindow member. The window is owned by the main
 * window and size-capped from it. When the view model asks for Manual startup location, the window
 * centres itself over the main window, shifted by the view model's offsets. It then repositions on
 * every size change until it unloads.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Prism.Services.Dialogs;
using Telerik.Windows.Controls;

namespace Ralsalor.Core.Interaction
{
    public partial class ModalDialogWindow : RadWindow, IDialogWindow
    {
        private double _topOffset;
        private double _leftOffset;
        private readonly Window _mainWindow;

        public ModalDialogWindow()
        {
            this.InitializeComponent();

            _mainWindow = Application.Current.MainWindow;

            this.Owner = _mainWindow;
            // Caps the size 20 units below the main window's actual size, floored at 200 by 300,
            // or 600 by 800 with no main window; e.g. ActualHeight 150 gives 130, which is raised
            // to 200.
            this.MaxHeight = Math.Max(200, _mainWindow != null ? _mainWindow.ActualHeight - 20 : 600);
            this.MaxWidth = Math.Max(300, _mainWindow != null ? _mainWindow.ActualWidth - 20 : 800);
        }

        Window IDialogWindow.Owner
        {
            get => (Window)this.Owner;
            set => this.Owner = value;
        }

        public IDialogResult Result { get; set; }
        public new event EventHandler Closed;
        public new event CancelEventHandler Closing;

        protected override void OnClosed()
        {
            Closed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Positioning needs both a main window and a ModalDialogViewModel data context, and only
        /// Manual startup location is handled here.
        /// </summary>
        private void ModalDialogWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (_mainWindow == null) return;

            if (!(this.DataContext is ModalDialogViewModel vm)) return;

            var location = vm.StartupLocation;
            _leftOffset = vm.LeftOffset;
            _topOffset = vm.TopOffset;

            if (location == WindowStartupLocation.Manual)
            {
                this.PositionModalOnWindow();
                this.Subscribe();
            }
        }

        private void ModalDialogWindow_OnUnloaded(object sender, RoutedEventArgs e)
        {
            this.Unsubscribe();
        }

        private void Subscribe()
        {
            // CenterByDefault takes RoutedEventArgs, which SizeChangedEventArgs derives from, so
            // it can handle SizeChanged.
            this.SizeChanged += CenterByDefault;
            this.Unloaded += ModalDialogWindow_OnUnloaded;
        }

        private void Unsubscribe()
        {
            this.SizeChanged -= CenterByDefault;
            this.Unloaded -= ModalDialogWindow_OnUnloaded;
        }

        private void CenterByDefault(object sender, RoutedEventArgs e)
        {
            this.PositionModalOnWindow();
        }

        private void PositionModalOnWindow()
        {
            double mainWindowLeft = _mainWindow.Left;
            double mainWindowTop = _mainWindow.Top;

            // For a maximized main window, the screen position of its top-left client point
            // replaces Left and Top.
            if (_mainWindow.WindowState == WindowState.Maximized)
            {
                var point = _mainWindow.PointToScreen(new Point(0, 0));

                mainWindowLeft = point.X;
                mainWindowTop = point.Y;
            }

            this.MaxHeight = _mainWindow.ActualHeight - 20;

            // Centres on the main window, then adds the offset; e.g. left 100, widths 1000 and 400
            // and offset 20 give 100 + 300 + 20 = 420. Positions left of or above the main
            // window's Left and Top are clamped to those values.
            var left = mainWindowLeft + (_mainWindow.ActualWidth - this.ActualWidth) / 2 + _leftOffset;
            var top = mainWindowTop + (_mainWindow.ActualHeight - this.ActualHeight) / 2 + _topOffset;
            this.Left = left < _mainWindow.Left ? _mainWindow.Left : left;
            this.Top = top < _mainWindow.Top ? _mainWindow.Top : top;
        }

        void IDialogWindow.Close()
        {
            base.Close();
        }

        void IDialogWindow.Show()
        {
            base.Show();
        }

        bool? IDialogWindow.ShowDialog()
        {
            return base.ShowDialog();
        }

        object IDialogWindow.DataContext
        {
            get => this.DataContext;
            set => this.DataContext = value;
        }

        event RoutedEventHandler IDialogWindow.Loaded
        {
            add => this.Loaded += value;
            remove => this.Loaded -= value;
        }

        Style IDialogWindow.Style
        {
            get => this.Style;
            set => this.Style = value;
        }
    }
}
