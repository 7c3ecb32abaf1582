/*
 * Gives each modal dialog view model a Guid that identifies it.
 */
using System;

namespace Ralsalor.Core.Interaction
{
    public interface IModalDialogViewModel
    {
        Guid Id { get; }
    }
}
