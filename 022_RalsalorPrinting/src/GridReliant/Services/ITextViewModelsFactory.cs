/*
 * Declares a factory that takes a single marker and returns a list of text view models built for
 * it.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Domain.Entities;
using System.Collections.Generic;
using Ralsalor.Printing.GridReliant.PropertiesPane;

namespace Ralsalor.Printing.GridReliant.Services
{
	public interface ITextViewModelsFactory
	{
		IList<ITextViewModel> CreateFor(IMarker marker);
	}
}
