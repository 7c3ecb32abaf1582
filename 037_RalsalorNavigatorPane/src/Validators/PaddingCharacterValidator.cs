/*
 * Validates a padding character by giving RegexValueValidatorBase a one-character pattern and two
 * resource messages. Whether the validator applies is decided by evaluating the BlockingProperty
 * expression, not by the sequence type.
 */
using System;
using System.Linq.Expressions;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Validators;

namespace Ralsalor.NavigatorPane.Validators
{
	public class PaddingCharacterValidator : RegexValueValidatorBase, IAdvancedSequenceValidator
	{
		#region IAdvancedSequenceValidator implementation

		/// <summary>
		/// Must be assigned before CanBeUsed runs, because calling Compile on a null expression
		/// throws NullReferenceException.
		/// </summary>
		public Expression<Func<bool>> BlockingProperty { get; set; }


		public bool CanBeUsed(SequenceType type)
		{
			// The type argument is ignored. The expression is compiled and invoked on each call,
			// so the result follows the current value of whatever it reads.
			return BlockingProperty.Compile().Invoke();
		}

		#endregion //IAdvancedSequenceValidator implementation


		#region RegexValueValidatorBase overrides

		protected override string RegexPattern
		{
			// Exactly one character that is not a tab, line feed or carriage return, so "0" or " "
			// matches, while "00", "\t" and "" do not.
			get { return @"^[^\t\n\r]$"; }
		}

		protected override string MessageEmpty
		{
			get { return Properties.Resources.PaddingCharRequiredErrorMessage; }
		}

		protected override string MessageInvalid
		{
			get { return Properties.Resources.InvalidValueErrorMessage; }
		}

		#endregion //RegexValueValidatorBase overrides
	}
}
