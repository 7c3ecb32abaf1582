/*
 * Simple pair of a Guid identifier and a string value.
 */
using System;

namespace Ralsalor.Core.MarkerComponents
{
	public class TextModel
	{
		public Guid Id { get; set; }

		public string Value { get; set; }
	}
}
