/*
 * Builds a text model from marker data. A null marker or empty value gives an empty model, and no
 * metadata gives plain text. Otherwise MetaData is deserialized as a list of ITextMetadata and
 * attached to the value.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Models;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Common.Services
{
	public class TextModelBuilder : ITextModelBuilder
	{
		private readonly ISerializer _serializer;

		public TextModelBuilder(ISerializer serializer)
		{
			_serializer = serializer;
		}

		public ITextModel CreateFor(IMarkerData markerData)
		{
			// The null-conditional makes null marker data yield an empty model instead of
			// throwing.
			if (string.IsNullOrEmpty(markerData?.Value))
			{
				return new TextModel(string.Empty);
			}

			if (string.IsNullOrEmpty(markerData.MetaData))
			{
				return new TextModel(markerData.Value);
			}

			var serializedMetadata = _serializer.Deserialize<List<ITextMetadata>>(markerData.MetaData);

			return new TextModel(markerData.Value, serializedMetadata);
		}
	}
}
