/*
 * Immutable description of one ruler tick: its number, the pixel widths the view needs to draw it,
 * and whether it is the tick at the longest marker. RulerViewModel creates one per tick on every
 * recalculation.
 */
using Ralsalor.Core.Views;
using System.Diagnostics.CodeAnalysis;

namespace Ralsalor.NavigatorPane.ViewModels
{
	[SuppressMessage(category: "Style", checkId: "IDE1006", Justification = "False alarm raised by getters.")]
	public class RulerLineViewModel : IRulerLineViewModel
	{
		#region Fields

		private readonly bool _isMax;
		private readonly int _value;
		private readonly int _centimeterRulerWidth;
		private readonly int _millimeterRullerWidth;
		private readonly int _spaceWidth;

		#endregion

		#region Constructors

		public RulerLineViewModel(int value, int centimeterRulerWidth, int millimeterRullerWidth, bool isMax)
		{
            _value = value;
            _centimeterRulerWidth = centimeterRulerWidth;
            _millimeterRullerWidth = millimeterRullerWidth;
            _isMax = isMax;
			// Integer half of the millimetre width, so 12 gives 6 and 13 also gives 6.
			_spaceWidth = millimeterRullerWidth / 2;
		}

		#endregion

		#region Properties (public)

		public bool IsMax => _isMax;
		public int Value => _value;
		public int CentimeterRulerWidth => _centimeterRulerWidth;
		public int SpaceWidth => _spaceWidth;
		public int MillimeterRullerWidth => _millimeterRullerWidth;

        #endregion
    }
}
