// Stand-in for Prism (Prism.Mvvm), written from the project's callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Prism.Mvvm
{
    /// <summary>
    /// Base of the view models: sets backing fields and raises PropertyChanged.
    /// </summary>
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Stores the value and raises PropertyChanged only when it differs from the stored one.
        /// </summary>
        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            return SetProperty(ref storage, value, null, propertyName);
        }

        /// <summary>
        /// As above; onChanged runs after the value is stored and before PropertyChanged is raised.
        /// </summary>
        protected virtual bool SetProperty<T>(ref T storage, T value, Action onChanged, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }

            storage = value;
            onChanged?.Invoke();
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The older view models name the property through a lambda: RaisePropertyChanged(() => Title).
        /// </summary>
        protected void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            RaisePropertyChanged(((MemberExpression)propertyExpression.Body).Member.Name);
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            PropertyChanged?.Invoke(this, args);
        }
    }

    /// <summary>
    /// Finds the view model type for a view: a registered pair first, else by name, the way
    /// ModalDialogView finds ModalDialogViewModel next to it ("...View" + "Model", ".Views." becomes
    /// ".ViewModels.").
    /// </summary>
    public static class ViewModelLocationProvider
    {
        private static readonly Dictionary<Type, Type> Registered = new Dictionary<Type, Type>();

        public static void Register<TView, TViewModel>()
        {
            lock (Registered)
            {
                Registered[typeof(TView)] = typeof(TViewModel);
            }
        }

        internal static Type GetViewModelType(Type viewType)
        {
            lock (Registered)
            {
                if (Registered.TryGetValue(viewType, out var registered))
                {
                    return registered;
                }
            }

            var viewName = viewType.FullName.Replace(".Views.", ".ViewModels.");
            var suffix = viewName.EndsWith("View", StringComparison.Ordinal) ? "Model" : "ViewModel";
            return viewType.Assembly.GetType(viewName + suffix);
        }
    }
}
