/*
 * Validates decimal sequence values by giving RegexValueValidatorBase a digits-only pattern and
 * two messages. CanBeUsed claims only the Decimal sequence type. The empty-value message comes
 * from the constructor, and the invalid-value message comes from shared resources.
 */
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Validators;

namespace Ralsalor.NavigatorPane.Validators
{
	public class DecimalValueValidator : RegexValueValidatorBase, IAdvancedSequenceValidator
	{
		#region Fields

		private readonly string _messageRequired;

		#endregion //Fields


		#region Constructors

		/// <summary>
		/// messageRequired is stored as given, with no null check, and MessageEmpty later returns
		/// it.
		/// </summary>
		public DecimalValueValidator(string messageRequired)
		{
			_messageRequired = messageRequired;
		}

		#endregion //Constructors


		#region IAdvancedSequenceValidator implementation

		public bool CanBeUsed(SequenceType type)
		{
			return type == SequenceType.Decimal;
		}

		#endregion //IAdvancedSequenceValidator implementation


		#region RegexValueValidatorBase overrides

		protected override string RegexPattern
		{
			// One or more ASCII digits and nothing else, so "007" matches, while "", "-5" and
			// "1.5" do not.
			get { return @"^[0-9]+$"; }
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
