/*
 * A ribbon tab tied to a printer id. The contextual group name is "ContextualGroup" followed by
 * the id, so printer 3 gives "ContextualGroup3". The given groups are appended to the inherited
 * Groups collection.
 */
using System.Globalization;
using Ralsalor.Core.Helpers;

namespace Ralsalor.Core.ViewModels
{
    public class EditorRibbonTabViewModel : RibbonTabViewModel, IEditorRibbonTabViewModel, IRibbonTabViewModel
    {
        private const string GroupName = "ContextualGroup";
        public EditorRibbonTabViewModel(int printerId, string tabName, params RibbonGroupViewModel[] groups)
        {
            ContextualGroupName = string.Format(CultureInfo.CurrentCulture, "{0}{1}", GroupName, printerId);
            Text = tabName;
            Groups.AddRange(groups);
        }
    }
}
