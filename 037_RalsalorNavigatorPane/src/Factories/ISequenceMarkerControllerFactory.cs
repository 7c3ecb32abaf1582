/*
 * Declares a factory that expands sequence data rows into a list of marker controllers.
 */
using System.Collections.Generic;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.NavigatorPane.ViewModels;

namespace Ralsalor.NavigatorPane.Factories
{
    public interface ISequenceMarkerControllerFactory
    {
        /// <summary>
        /// Besides the rows, it takes the owning list view model, a master controller, the document
        /// template, the media and an integer offset.
        /// </summary>
        IList<IMarkerController> CreateFor(IMarkerListWithSettings viewModel, IMarkerController masterController, string documentTemplate, IMedia media, IList<DataRow> sequenceItems, int offset);
    }
}
