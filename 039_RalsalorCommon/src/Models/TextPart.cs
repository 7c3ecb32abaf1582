/*
 * Collects the characters of one text type into a growable run, with Position defaulting to
 * Single. Text builds a new string from the characters on every read, and Add appends in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Common.Enums;

namespace Ralsalor.Common.Models
{
	public class TextPart : ITextPart
	{
		private readonly List<char> _characters;

		public TextTypes Type { get; }
		public TextPositions Position { get; set; }
		public string Text => new string(_characters?.ToArray() ?? Array.Empty<char>());

		public TextPart(TextTypes type, char character) : this(type)
		{
			_characters = new List<char>{character};
		}

		public TextPart(TextTypes type, string value) : this(type)
		{
			// A null value throws here, because the List constructor rejects a null collection.
			_characters = new List<char>(value);
		}

		private TextPart(TextTypes type)
		{
			Position = TextPositions.Single;
			Type = type;
		}

		public void Add(char character)
		{
			_characters.Add(character);
		}
	}
}
