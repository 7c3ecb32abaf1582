/*
 * Declares returning a template string adjusted to a given decimal marker length.
 */
namespace Ralsalor.NavigatorPane.Service
{
    public interface ITemplateLengthService
    {
        string AssureMarkerLength(string template, decimal length);
    }
}
