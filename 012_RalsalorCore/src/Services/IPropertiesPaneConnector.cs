/*
 * Answers, per printer id, whether the properties pane applies, and supplies the cell data type
 * view models it offers.
 */
using System.Collections.Generic;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Core.Services
{
    public interface IPropertiesPaneConnector
    {
        bool IsSupported(int printerId);

        bool CanUseFixedText();

        IList<ICellDataTypeViewModel> SupportedDataTypeViewModels();
    }
}
