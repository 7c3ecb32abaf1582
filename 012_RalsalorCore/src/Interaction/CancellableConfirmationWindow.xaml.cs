/*
 * Hosts the confirmation dialog in a Telerik RadWindow that Prism's dialog service drives through
 * IDialogWindow, with each interface member forwarding to the matching RadWindow member. Size
 * limits are set once in the constructor from the main window, and the hiding Closed event is
 * raised from OnClosed so the dialog service learns when the window shuts.
 */
using System;
using System.ComponentModel;
using Prism.Services.Dialogs;
using System.Windows;
using Telerik.Windows.Controls;

namespace Ralsalor.Core.Interaction
{
    [System.CLSCompliant(false)]
    public partial class CancellableConfirmationWindow : RadWindow, IDialogWindow
    {
        [System.CLSCompliant(false)]
        public CancellableConfirmationWindow()
        {
            this.InitializeComponent();

            var owner = Application.Current.MainWindow;
            // Caps the size 50 units below the main window's Height and Width, never below 200 by
            // 300; e.g. an 800-high main window gives MaxHeight 750, a 220-high one gives 200, and
            // no main window gives 600 by 800.
            this.MaxHeight = Math.Max(200, owner != null ? owner.Height - 50 : 600);
            this.MaxWidth = Math.Max(300, owner != null ? owner.Width - 50 : 800);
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
