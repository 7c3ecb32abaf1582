/*
 * Contract for building the chain of wizard step view models from a connection, device id, media
 * and marker orientation. The steps come back as a linked list.
 */
using System.Collections.Generic;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.DataImport.ViewModels.Context;
using Ralsalor.DataImport.ViewModels.Steps;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.DataImport.Service
{
    public interface IDataImportStepsGenerator
    {
        LinkedList<IDataImportStepViewModel> GenerateSteps(
            IConnectionViewModel connectionViewModel, 
            int deviceId, 
            IMedia media,
            MarkerOrientation markerOrientation);
    }
}
