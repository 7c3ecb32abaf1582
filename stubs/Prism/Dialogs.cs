// Stand-in for Prism (Prism.Services.Dialogs), written from the project's callers: 012's
// InteractionViewModel, ModalDialogViewModel, CancellableConfirmationWindowViewModel and the two
// RadWindow-based IDialogWindow implementations.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Prism.Ioc;
using Prism.Mvvm;

namespace Prism.Services.Dialogs
{
    public enum ButtonResult
    {
        None = 0,
        OK = 1,
        Cancel = 2
    }

    public interface IDialogParameters
    {
        void Add(string key, object value);

        /// <summary>
        /// The value under key, or default(T) when it is missing or of another type.
        /// </summary>
        T GetValue<T>(string key);
    }

    public class DialogParameters : IDialogParameters, IEnumerable<KeyValuePair<string, object>>
    {
        private readonly Dictionary<string, object> _entries = new Dictionary<string, object>();

        public void Add(string key, object value)
        {
            // Throws on a key that is already present. Prism's DialogParameters keeps its entries
            // in a list and accepts a repeated key.
            _entries.Add(key, value);
        }

        public T GetValue<T>(string key)
        {
            // No conversion is tried, so a value of another type gives default(T). Prism's
            // GetValue converts where it can, for example by parsing an enum or using
            // Convert.ChangeType.
            return _entries.TryGetValue(key, out var value) && value is T typed ? typed : default;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return _entries.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public interface IDialogResult
    {
        IDialogParameters Parameters { get; }

        ButtonResult Result { get; }
    }

    public class DialogResult : IDialogResult
    {
        public DialogResult()
        {
        }

        public DialogResult(ButtonResult result)
        {
            Result = result;
        }

        public IDialogParameters Parameters { get; } = new DialogParameters();

        public ButtonResult Result { get; }
    }

    /// <summary>
    /// The view model behind a dialog: it is told when the dialog opens and closes, and asks for
    /// the close through RequestClose.
    /// </summary>
    public interface IDialogAware
    {
        string Title { get; }

        event Action<IDialogResult> RequestClose;

        bool CanCloseDialog();

        void OnDialogClosed();

        void OnDialogOpened(IDialogParameters parameters);
    }

    /// <summary>
    /// The window that hosts a dialog view.
    /// </summary>
    public interface IDialogWindow
    {
        object Content { get; set; }

        Window Owner { get; set; }

        object DataContext { get; set; }

        Style Style { get; set; }

        IDialogResult Result { get; set; }

        event RoutedEventHandler Loaded;

        event EventHandler Closed;

        event CancelEventHandler Closing;

        void Close();

        void Show();

        bool? ShowDialog();
    }

    public interface IDialogService
    {
        /// <summary>
        /// Shows the view registered under name in the window registered under windowName, modally;
        /// callback gets the result when the window has closed.
        /// </summary>
        void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback, string windowName);
    }

    public class DialogService : IDialogService
    {
        private readonly IContainerExtension _containerExtension;

        public DialogService(IContainerExtension containerExtension)
        {
            _containerExtension = containerExtension;
        }

        public void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback, string windowName)
        {
            parameters = parameters ?? new DialogParameters();

            var window = string.IsNullOrEmpty(windowName)
                ? _containerExtension.Resolve<IDialogWindow>()
                : _containerExtension.Resolve<IDialogWindow>(windowName);
            if (window.Owner == null)
            {
                window.Owner = Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive);
            }

            var content = _containerExtension.Resolve<object>(name);
            if (content is FrameworkElement view && view.DataContext == null)
            {
                var viewModelType = ViewModelLocationProvider.GetViewModelType(view.GetType());
                if (viewModelType != null)
                {
                    view.DataContext = _containerExtension.Resolve(viewModelType);
                }
            }

            // Content that is not a FrameworkElement also ends here, with the IDialogAware
            // message. Prism throws a separate error saying the content must be a
            // FrameworkElement.
            if (!((content as FrameworkElement)?.DataContext is IDialogAware viewModel))
            {
                throw new NullReferenceException("A dialog's ViewModel must implement the IDialogAware interface");
            }

            // The view's Dialog.WindowStyle attached property is never read, so window.Style is
            // left as resolved. Prism applies that style to the window.
            window.Content = content;
            window.DataContext = viewModel;

            Action<IDialogResult> requestCloseHandler = result =>
            {
                window.Result = result;
                window.Close();
            };

            RoutedEventHandler loadedHandler = null;
            loadedHandler = (o, e) =>
            {
                window.Loaded -= loadedHandler;
                viewModel.RequestClose += requestCloseHandler;
            };
            window.Loaded += loadedHandler;

            CancelEventHandler closingHandler = null;
            closingHandler = (o, e) =>
            {
                if (!viewModel.CanCloseDialog())
                {
                    e.Cancel = true;
                }
            };
            window.Closing += closingHandler;

            EventHandler closedHandler = null;
            closedHandler = (o, e) =>
            {
                window.Closed -= closedHandler;
                window.Closing -= closingHandler;
                viewModel.RequestClose -= requestCloseHandler;
                viewModel.OnDialogClosed();
                callback?.Invoke(window.Result ?? new DialogResult());
                window.DataContext = null;
                window.Content = null;
            };
            window.Closed += closedHandler;

            viewModel.OnDialogOpened(parameters);
            window.ShowDialog();
        }
    }
}
