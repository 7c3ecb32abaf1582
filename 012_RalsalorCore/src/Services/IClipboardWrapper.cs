/*
 * Clipboard access: set text, read a data object, or set any object.
 */
namespace Ralsalor.Core.Services
{
    public interface IClipboardWrapper
    {
        void SetText(string text);
        IDataObjectWrapper GetDataObject();
        void SetDataObject(object @object);
    }
}
