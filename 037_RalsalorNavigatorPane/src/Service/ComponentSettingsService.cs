/*
 * Copies component settings between two lists that describe the same components. Clone maps each
 * item through its own Clone into a new list. ApplySettings runs one pass per settings kind,
 * matching grid settings by Id and frame settings by their single target, and counts every source
 * item it copies. If that count differs from the source list size, it throws
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using System.Globalization;
using System.Linq;
using Ralsalor.Core;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Services;

namespace Ralsalor.NavigatorPane.Service
{
	/// <inheritdoc cref="IComponentSettingsService" />
	public class ComponentSettingsService : IComponentSettingsService
	{
		/// <inheritdoc />
		public IList<IComponentSettings> Clone(IList<IComponentSettings> componentSettings)
			=> componentSettings
				.Select(e => (IComponentSettings)e.Clone())
				.ToList();

		/// <inheritdoc/>
		public void ApplySettings(IList<IComponentSettings> sourceSettings, IList<IComponentSettings> targetSettings)
		{
			// Each pass returns how many source items of its type it copied; the running total is
			// checked against sourceSettings.Count at the end.
			var settingsApplied = 0;
			settingsApplied += ApplySettings<IImageSettings>(sourceSettings, targetSettings, (source, target) => source.CopySettingsTo(target));
			settingsApplied += ApplySettings<IDisabledSettings>(sourceSettings, targetSettings, (source, target) => source.CopySettingsTo(target));
			settingsApplied += ApplySettings<ITextBoxSettings>(sourceSettings, targetSettings, (source, target) => source.CopySettingsTo(target));
			settingsApplied += ApplySettings<IBarcode1DSettings>(sourceSettings, targetSettings, (source, target) => source.CopySettingsTo(target));
			settingsApplied += ApplySettings<IPdf417Settings>(sourceSettings, targetSettings, (source, target) => source.CopySettingsTo(target));
			settingsApplied += ApplySettings<IQrCodeSettings>(sourceSettings, targetSettings, (source, target) => source.CopySettingsTo(target));
			settingsApplied += ApplySettings<IDataMatrixSettings>(sourceSettings, targetSettings, (source, target) => source.CopySettingsTo(target));
			sourceSettings.OfType<IFrameSettings>()
				.ForEach(e =>
					{
						// A double-sided frame is copied into the target's only double-sided
						// frame, and any other frame into the only IFrameSettings; Single throws
						// if there are none or several.
						var frameSettings = e as IDoubleSideFrameSettings;
						if (frameSettings == null)
						{
							var target = targetSettings.OfType<IFrameSettings>().Single();
							e.CopySettingsTo(target);
						}
						else
						{
							var target = targetSettings.OfType<IDoubleSideFrameSettings>().Single();
							frameSettings.CopySettingsTo(target);
						}

						settingsApplied++;
					});

			// Example: five source settings of which four were copied leaves 4 against 5, so the
			// code below throws.
			if (settingsApplied == sourceSettings.Count)
				return;

			// The message lists the type names of all source settings, not only those that were
			// not copied.
			var unsupportedSettings = sourceSettings.Select(e => e.GetType().Name).JoinStrings(Environment.NewLine);
			throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, ExceptionResource.GroupFormatNotSupported, unsupportedSettings));
		}

		private static int ApplySettings<T>(IEnumerable<IComponentSettings> source, IEnumerable<IComponentSettings> targetSettings, Action<T, T> copySettingsTo)
			where T : IGridComponentSettings
		{
			var target = targetSettings.OfType<T>().ToList();

			var i = 0;
			source
				.OfType<T>()
				.ForEach(e =>
					{
						// Single throws unless exactly one target of this type has the same Id.
						var component = target.Single(c => c.Id == e.Id);
						copySettingsTo(e, component);
						i++;
					});

			return i;
		}
	}
}
