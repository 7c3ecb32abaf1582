/*
 * Exposes a settable command that closes the project and an asynchronous close that runs on
 * logout.
 */
using Prism.Commands;
using System.Threading.Tasks;

namespace Ralsalor.Business.Service
{
    public interface ICloseProjectService
    {
        DelegateCommand CloseProjectCommand { get; set; }
        Task CloseProjectOnLogout();
    }
}
