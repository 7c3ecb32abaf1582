/*
 * Exposes the current user name and machine name from Environment through IEnvironmentWrapper.
 */
namespace Ralsalor.Business.Wrappers
{
    using System;

    public class EnvironmentWrapper : IEnvironmentWrapper
    {
        public string UserName => Environment.UserName;

        public string MachineName => Environment.MachineName;
    }
}
