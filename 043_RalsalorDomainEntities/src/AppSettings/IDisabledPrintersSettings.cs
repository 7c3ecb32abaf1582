/*
 * Holds the disabled devices as a plain list of strings.
 */
using System.Collections.Generic;

namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IDisabledPrintersSettings
    {
        IList<string> DisabledDevices { get; set; }
    }
}
