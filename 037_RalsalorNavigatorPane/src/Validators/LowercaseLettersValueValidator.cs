/*
 * Validates lowercase-letter sequence values by giving RegexValueValidatorBase an a–z pattern and
 * two messages. CanBeUsed accepts only the LowercaseLetters sequence type. The empty-value message
 * comes from the constructor, and the invalid-value message comes from shared resources.
 */
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Validators;

namespace Ralsalor.NavigatorPane.Validators
{
	public class LowercaseLettersValueValidator : RegexValueValidatorBase, IAdvancedSequenceValidator
	{

		#region Fields

		private readonly string _messageRequired;

		#endregion //Fields


		#region Constructors
		/// <summary>
		/// messageRequired is kept unchanged and handed back by MessageEmpty.
		/// </summary>
		public LowercaseLettersValueValidator(string messageRequired)
		{
			_messageRequired = messageRequired;
		}
		#endregion //Constructors


		#region IAdvancedSequenceValidator implementation

		public bool CanBeUsed(SequenceType type)
		{
			return type == SequenceType.LowercaseLetters;
		}

		#endregion //IAdvancedSequenceValidator implementation


		#region RegexValueValidatorBase overrides

		protected override string RegexPattern
		{
			// \z anchors at the very end of the string, so "abc" matches, while "abc\n", "Abc",
			// "é" and "" do not.
			get { return @"^[a-z]+\z"; }
		}

		protected override string MessageEmpty
		{
			get { return _messageRequired; }
		}

		protected override string MessageInvalid
		{
			get { return Properties.Resources.InvalidValueErrorMessage; }
		}
		#endregion //RegexValueValidatorBase overrides
	}
}
