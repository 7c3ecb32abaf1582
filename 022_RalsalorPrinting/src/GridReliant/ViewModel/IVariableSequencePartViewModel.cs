/*
 * Declares the view model for one part of a variable sequence. It wraps an IVariableSequencePart
 * with editable text, a format choice, baseline alignment and a selected cell id. Initialize binds
 * the part to a navigator view model and a resolution. Update works from component settings for a
 * selected cell through a marker controller, and Copy returns another part view model.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Core.Controller;
using Ralsalor.Core.ViewModels;
using Ralsalor.Printing.GridReliant.PropertiesPane;
using Ralsalor.Core.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using IVariableSequencePart = Norbeza.Core.Components.Models.Ralsalor.Abstract.IVariableSequencePart;

namespace Ralsalor.Printing.GridReliant.ViewModel
{
	public interface IVariableSequencePartViewModel
	{
		string Text { get; set; }
		bool CanTypeText { get; }
		bool CanFormat { get; }
		bool IsReferenceVariable { get; }
		bool IsValid { get; }
		string Name { get; }
		string Id { get; }
		double FontSize { get; }
		BaselineAlignment SelectedBaselineAlignment { get; set; }
		IVariableSequencePart Part { get; set; }
		IVariableSequencePartViewModel Copy();
		IList<string> Formats { get; }
		string SelectedFormat { get; set; }
		Guid SelectedCellId { get; set; }
		ObservableCollection<BaselineAlignmentComboOption> BaselineAlignments { get; }
		void Initialize(IVariableSequencePart part, INavigatorViewModelCore navigatorViewModel, Common.Models.IResolution resolution);
		void Update(IList<IComponentSettings> componentSettings, Guid selectedCellId, IMarkerController controller);
	}
}
