/*
 * Keeps validation messages per property name and exposes them through INotifyDataErrorInfo, so
 * bindings can show errors raised by derived view models. Derived classes call AddError and
 * ClearErrors, and each of these raises ErrorsChanged for that property. GetErrors, IsValid and
 * HasErrors read the same dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Prism.Mvvm;

namespace Ralsalor.Core.ViewModels
{
    public abstract class BindableBaseWithErrorValidation : BindableBase, INotifyDataErrorInfo
    {
        /// <summary>
        /// An entry exists only while a property has at least one message. AddError always appends,
        /// and ClearErrors drops the whole entry, so no empty lists remain and HasErrors means at
        /// least one message exists.
        /// </summary>
        private readonly Dictionary<string, List<string>> _errors = new Dictionary<string, List<string>>();

        public IEnumerable GetErrors(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return null;
            }

            return _errors.TryGetValue(propertyName, out var errors) ? errors : null;
        }

        protected void AddError(string propertyName, string error)
        {
            if (!this._errors.ContainsKey(propertyName))
            {
                this._errors[propertyName] = new List<string>();
            }

            this._errors[propertyName].Add(error);
            this.OnErrorsChanged(propertyName);
        }

        protected void ClearErrors(string propertyName)
        {
            if (this._errors.Remove(propertyName))
            {
                this.OnErrorsChanged(propertyName);
            }
        }

        protected bool IsValid(string propertyName)
        {
            return !_errors.ContainsKey(propertyName);
        }

        private void OnErrorsChanged(string propertyName)
        {
            this.ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        public bool HasErrors => _errors.Any();

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;
    }
}
