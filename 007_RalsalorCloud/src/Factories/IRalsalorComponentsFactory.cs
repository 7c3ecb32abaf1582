/*
 * Declares the reverse direction: checking whether a cloud project is supported and building a
 * domain project from it.
 */
using Norbeza.Core.Components.Models.Cloud.Abstract;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Cloud.Factories
{
    public interface IRalsalorComponentsFactory
    {
        bool IsSupported(ICloudProject cloudProject);
        IProject CreateProject(ICloudProject cloudProject);
    }
}
