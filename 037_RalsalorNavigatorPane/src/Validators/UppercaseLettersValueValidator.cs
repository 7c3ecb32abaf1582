/*
 * Validates uppercase-letter sequence values by giving RegexValueValidatorBase an A–Z pattern and
 * two messages. CanBeUsed returns true only for SequenceType.UppercaseLetters. MessageEmpty
 * returns the constructor's text, and MessageInvalid returns a shared resource string.
 */
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Validators;

namespace Ralsalor.NavigatorPane.Validators
{
	public class UppercaseLettersValueValidator : RegexValueValidatorBase, IAdvancedSequenceValidator
	{
		#region Fields

		private readonly string _messageRequired;

		#endregion //Fields


		#region Constructors

		/// <summary>
		/// The supplied message is stored unchanged and later returned by MessageEmpty.
		/// </summary>
		public UppercaseLettersValueValidator(string messageRequired)
		{
			_messageRequired = messageRequired;
		}
		#endregion //Constructors


		#region IAdvancedSequenceValidator implementation

		public bool CanBeUsed(SequenceType type)
		{
			return type == SequenceType.UppercaseLetters;
		}
		#endregion //IAdvancedSequenceValidator implementation

		#region RegexValueValidatorBase overrides

		protected override string RegexPattern
		{
			// One or more ASCII capitals only, so "ABC" matches, while "AbC", "A1", "Ä" and "" do
			// not.
			get { return @"^[A-Z]+$"; }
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
