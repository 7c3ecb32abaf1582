/*
 * Probes the device on a named port asynchronously and yields a FalconIdentityResult. The token
 * can cancel the probe.
 */
using System.Threading;
using System.Threading.Tasks;

using Ralsalor.Printing.EngravingDevices.Model;

namespace Ralsalor.Printing.EngravingDevices.Services
{
    public interface IFalconIdentityProbe
    {
        Task<FalconIdentityResult> ProbeAsync(string portName, CancellationToken cancellationToken);
    }
}
