/*
 * Builds the ordered sequence of wizard steps for a data import. GenerateSteps creates one
 * DataImportContext from the connection, device, media and orientation, gives it to the
 * open-data-source step, marks that step active and puts it first. When the connection asks for a
 * single-step view the list ends there. Otherwise a data editing step and then a marker editing
 * step follow, each obtained from its factory.
 */
using System;
using System.Collections.Generic;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.DataImport.ViewModels.Context;
using Ralsalor.DataImport.ViewModels.Steps;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.DataImport.Service
{
    public class DataImportStepsGenerator : IDataImportStepsGenerator
    {
        /// <summary>
        /// Factories supplying the step view models; GenerateSteps calls each one at most once per
        /// call.
        /// </summary>
        private readonly Func<IOpenDataSourceViewModel> createOpenDataSourceViewModel;
        private readonly Func<IDataEditingViewModel> createDataEditingViewModel;
        private readonly Func<IMarkerEditingViewModel> createMarkerEditingViewModel;

        public DataImportStepsGenerator(Func<IOpenDataSourceViewModel> createOpenDataSourceViewModel,
            Func<IDataEditingViewModel> createDataEditingViewModel,
            Func<IMarkerEditingViewModel> createMarkerEditingViewModel)
        {
            this.createOpenDataSourceViewModel = createOpenDataSourceViewModel;
            this.createDataEditingViewModel = createDataEditingViewModel;
            this.createMarkerEditingViewModel = createMarkerEditingViewModel;
        }

        public LinkedList<IDataImportStepViewModel> GenerateSteps(IConnectionViewModel connectionViewModel, int deviceId, IMedia media, MarkerOrientation markerOrientation)
        {
            var result = new LinkedList<IDataImportStepViewModel>();
            var context = new DataImportContext(connectionViewModel, deviceId, media,
                                                markerOrientation);

            var openDataSourceViewModel = createOpenDataSourceViewModel();
            openDataSourceViewModel.DataImportContext = context;
            openDataSourceViewModel.IsActive = true;

            // Keeping the node lets the following steps be linked directly after it with AddAfter.
            var openDataSourceViewModelNode = new LinkedListNode<IDataImportStepViewModel>(openDataSourceViewModel);
            result.AddFirst(openDataSourceViewModelNode);

            // In single-step mode the editing factories are never called and the list holds
            // exactly one step.
            if (connectionViewModel.IsSingleStepView)
                return result;
            
            // Only the first step receives the context and the active flag here; the later steps
            // are added as their factories return them.
            var editingViewModelNode = new LinkedListNode<IDataImportStepViewModel>(createDataEditingViewModel());
            result.AddAfter(openDataSourceViewModelNode, editingViewModelNode);

            var markerEditingViewModelNode = new LinkedListNode<IDataImportStepViewModel>(createMarkerEditingViewModel());
            result.AddAfter(editingViewModelNode, markerEditingViewModelNode);

            return result;
        }
    }
}
