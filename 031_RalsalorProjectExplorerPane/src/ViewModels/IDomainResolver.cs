/*
 * Contract for a component whose Resolve call yields a string.
 */
using Ralsalor.Domain;
using System;

namespace Ralsalor.ProjectExplorerPane.ViewModels
{
    public interface IDomainResolver
    {
        String Resolve();
    }
}
