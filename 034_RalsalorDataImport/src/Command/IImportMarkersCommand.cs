/*
 * Declares a trackable command that imports marker rows. SetCommandParameters gives it the
 * navigator, the marker settings context, the rows, a single-step wizard flag and a template.
 */
using System.Collections.Generic;
using Ralsalor.Business.Command;
using Ralsalor.Core.DataImport;
using Ralsalor.Core.Views;
using Ralsalor.DataImport.ViewModels.Steps;
using DataRow = Ralsalor.Business.Model.DataReaders.DataRow;

namespace Ralsalor.DataImport.Command
{
    public interface IImportMarkersCommand : ITrackableCommand
    {
        void SetCommandParameters(INavigatorViewModelCore navigatorViewModel, IMarkerSettingsContextBase context,
            IList<DataRow> rows,
            bool singleStepWizard, string template);
    }
}
