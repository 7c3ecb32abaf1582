/*
 * Tells the properties pane which printers this grid module supports and which cell data types it
 * offers. Printers are refused only when PrintersCodes.IsTSeriesPrinter reports true for the id.
 * The two factory delegates given to the constructor are called again on every
 * SupportedDataTypeViewModels call.
 */
using System;
using System.Collections.Generic;
using Ralsalor.Core;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Printing.GridReliant.PropertiesPane
{
	public class GridReliantPropertiesPaneConnector : IPropertiesPaneConnector
	{
		private readonly Func<IStaticTextCellDataTypeViewModel> createStaticText;

		private readonly Func<IVariableTextCellDataTypeViewModel> createVariableText;

		public GridReliantPropertiesPaneConnector(
            Func<IStaticTextCellDataTypeViewModel> createStaticText,
            Func<IVariableTextCellDataTypeViewModel> createVariableText)
		{
            this.createStaticText = createStaticText;
            this.createVariableText = createVariableText;
		}

		public bool IsSupported(int printerId)
		{
			return !PrintersCodes.IsTSeriesPrinter(printerId);
		}

		public bool CanUseFixedText()
		{
			return true;
		}

		public IList<ICellDataTypeViewModel> SupportedDataTypeViewModels()
		{
            // The list is built new on each call, with the static-text entry first and the
            // variable-text entry second.
            return new List<ICellDataTypeViewModel>()
            {
                createStaticText(),
                createVariableText()
            };
		}
	}
}
