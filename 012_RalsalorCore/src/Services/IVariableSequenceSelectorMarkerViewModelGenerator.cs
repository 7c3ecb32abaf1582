/*
 * Builds the controller and the selector marker view model used for one variable sequence part.
 * GenerateController returns an IMarkerController from component settings and a marker view model.
 * That result matches the controller argument of GenerateSelectorMarkerViewModel, which also takes
 * the selected cell id, a marker area, a refresh callback and a resolution.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Core.Controller;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;
using System;
using System.Collections.Generic;
using IVariableSequencePart = Norbeza.Core.Components.Models.Ralsalor.Abstract.IVariableSequencePart;

namespace Ralsalor.Core.Services
{
    public interface IVariableSequenceSelectorMarkerViewModelGenerator
    {
        ISequenceSelectorMarkerViewModel GenerateSelectorMarkerViewModel(INavigatorViewModelCore navigatorViewModelCore, Guid selectedCellId, IVariableSequencePart sequencePart, IMarkerController controller, int markerArea, Action refreshAction, IResolution resolution);

        IMarkerController GenerateController(INavigatorViewModelCore navigatorViewModelCore, IList<IComponentSettings> componentSettings, IMarkerViewModel markerViewModel);
    }
}
