/*
 * Declares an asynchronous run-argument handler with a check for whether the arguments are
 * supported.
 */
using System.Threading.Tasks;

namespace Ralsalor.CompositePresentation.Services
{
    public interface IRunHandler
    {
        bool IsSupported(string args);

        Task Handle(string args);
    }

}
