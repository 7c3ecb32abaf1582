/*
 * Groups the application and default settings wrappers passed in by the caller behind one object
 * and exposes both read-only.
 */
using Ralsalor.Core.Wrappers;

namespace Ralsalor.Core.Wrappers
{
    public class SettingsWrapper : ISettingsWrapper
    {
        public SettingsWrapper(IApplicationSettingsWrapper application, IDefaultSettingsWrapper @default)
        {
            Application = application;
            Default = @default;
        }

        public IApplicationSettingsWrapper Application { get; }
        public IDefaultSettingsWrapper Default { get; }
    }
}
