using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Models;
using Ralsalor.Printing.MelsaRel.Extensions;
using System.Collections.Generic;
using Ralsalor.Common.Constants;
using Ralsalor.Printing.MelsaRel.PropertiesPane;

namespace Ralsalor.Printing.MelsaRel.Services
{
	public interface ITextViewModelsFactory
	{
		/// <summary>
		/// Returns one text view model for each text in the marker.
		/// </summary>
		IList<ITextViewModel> CreateFor(IMarker marker);
	}
}
