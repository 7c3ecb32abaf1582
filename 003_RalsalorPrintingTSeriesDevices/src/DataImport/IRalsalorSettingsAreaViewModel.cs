/*
 * Declares a settings-area view model with marker settings for a count and for three rows, plus an
 * observable collection of settings. Init takes columns, frame, text box settings and a base
 * settings context. GetColumnIndex maps a column view model to an integer index.
 */
using System.Collections.ObjectModel;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.DataImport;
using Ralsalor.Core.TemplateSelectors;
using Ralsalor.Core.Views.Behavior;

namespace Ralsalor.Printing.TSeriesDevices.DataImport
{
	public interface IRalsalorSettingsAreaViewModel : ISettingsAreaViewModel, IDataTemplateNameProvider
	{
		IMarkerSettingsViewModel CountSettings { get; }

		IMarkerSettingsViewModel Row1Settings { get; }

		IMarkerSettingsViewModel Row2Settings { get; }

		IMarkerSettingsViewModel Row3Settings { get; }

		ObservableCollection<IMarkerSettingsViewModel> Settings { get; }

		void Init(IColumnsViewModel columns, IFrameSettings frameSettings, ITextBoxSettings textboxSettings, IMarkerSettingsContextBase settingsContext);

		int GetColumnIndex(IRadColumnViewModel columnViewModel);
	}
}
