namespace Ralsalor.Core.Wrappers
{
    /// <summary>
    /// Configuration-file settings and user settings behind one object.
    /// </summary>
    public interface ISettingsWrapper
    {
        IApplicationSettingsWrapper Application { get; }

        IDefaultSettingsWrapper Default { get; }
    }
}
