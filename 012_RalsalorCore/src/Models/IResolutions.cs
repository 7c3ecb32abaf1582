/*
 * Looks up a resolution by its dpi or dpm value, and exposes the resolution the navigator uses.
 */
using Ralsalor.Common.Models;

namespace Ralsalor.Core.Models
{
    public interface IResolutions
    {
        IResolution GetByDpi(decimal dpi);
        IResolution GetByDpm(decimal dpm);
        IResolution Navigator { get; }
    }
}
