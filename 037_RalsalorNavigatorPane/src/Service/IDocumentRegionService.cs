/*
 * Declares creating and removing the document's navigator view.
 */
using Ralsalor.Business.Views;

namespace Ralsalor.NavigatorPane.Service
{
    public interface IDocumentRegionService
    {
        INavigatorView CreateDocumentView();
        void RemoveDocumentView();
    }
}
