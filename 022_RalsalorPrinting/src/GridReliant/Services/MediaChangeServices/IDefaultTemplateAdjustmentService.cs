/*
 * Declares a service that adjusts target component settings from source settings. AdjustComponents
 * works within a given area number, and AdjustFrame adjusts the frame without one.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Printing.GridReliant.Navigator;

namespace Ralsalor.Printing.GridReliant.Services.MediaChangeServices
{
	public interface IDefaultTemplateAdjustmentService
	{
		void AdjustComponents(IList<IComponentSettings> sourceSettings, IList<IComponentSettings> targetSettings, int area);
		void AdjustFrame(IList<IComponentSettings> sourceSettings, IList<IComponentSettings> targetSettings);
	}
}
