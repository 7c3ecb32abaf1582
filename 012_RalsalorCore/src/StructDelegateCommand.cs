using System;
using Prism.Commands;

namespace Ralsalor.Core
{
    /// <summary>
    /// Delegate command for a value-type parameter. The delegates take the nullable form, so a
    /// command bound without a parameter still executes with null.
    /// </summary>
    public class StructDelegateCommand<T> : DelegateCommand<T?>
        where T : struct
    {
        public StructDelegateCommand(Action<T?> executeMethod, Func<T?, bool> canExecuteMethod)
            : base(executeMethod, canExecuteMethod)
        {
        }
    }
}
