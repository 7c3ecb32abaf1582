/*
 * Clones a list of component settings, and applies the values of one settings list onto another.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using System.Collections.Generic;

namespace Ralsalor.Core.Services
{
    public interface IComponentSettingsService
    {
        IList<IComponentSettings> Clone(IList<IComponentSettings> componentSettings);

        void ApplySettings(IList<IComponentSettings> sourceSettings, IList<IComponentSettings> targetSettings);
    }
}
