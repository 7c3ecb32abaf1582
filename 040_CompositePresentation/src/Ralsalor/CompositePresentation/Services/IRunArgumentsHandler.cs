/*
 * Declares a handler that receives run arguments as one string.
 */
namespace Ralsalor.CompositePresentation.Services
{
    public interface IRunArgumentsHandler 
    {
        void Handle(string args);
    }
}
