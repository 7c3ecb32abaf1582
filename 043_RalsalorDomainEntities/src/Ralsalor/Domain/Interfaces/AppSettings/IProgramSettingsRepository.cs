/*
 * Settings repository that adds a lookup of one setting by master and item keys, or of all
 * settings under one master key.
 */
using System.Collections.Generic;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Domain.Interfaces.AppSettings
{
    public interface IProgramSettingsRepository : IBaseRepository<IProgramSettings>
    {
        IProgramSettings GetBy(string masterKey, string itemKey);
        IList<IProgramSettings> GetMamyByMasterKey(string masterKey);
    }
}
