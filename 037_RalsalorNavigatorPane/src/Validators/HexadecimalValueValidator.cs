/*
 * Validates hexadecimal sequence values by giving RegexValueValidatorBase a hex-digit pattern and
 * two messages. CanBeUsed claims only the Hexadecimal sequence type. The empty-value message is
 * supplied by the caller, and the invalid-value message comes from shared resources.
 */
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Validators;

namespace Ralsalor.NavigatorPane.Validators
{
	public class HexadecimalValueValidator : RegexValueValidatorBase, IAdvancedSequenceValidator
	{
		#region Fields

		private readonly string _messageRequired;

		#endregion //Fields


		#region Constructors

		/// <summary>
		/// The caller's text is stored as given and returned by MessageEmpty.
		/// </summary>
		public HexadecimalValueValidator(string messageRequired)
		{
			_messageRequired = messageRequired;
		}

		#endregion //Constructors


		#region IAdvancedSequenceValidator implementation

		public bool CanBeUsed(SequenceType type)
		{
			return type == SequenceType.Hexadecimal;
		}

		#endregion //IAdvancedSequenceValidator implementation


		#region RegexValueValidatorBase overrides

		protected override string RegexPattern
		{
			// The class lists only uppercase A–F, so "1F" and "00" match, while "1f", "G1" and ""
			// do not.
			get { return @"^[0-9A-F]+$"; }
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
