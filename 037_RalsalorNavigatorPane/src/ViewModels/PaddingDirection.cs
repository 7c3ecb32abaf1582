/*
 * Immutable pair of a display label and a bool for one padding-direction choice;
 * SequencePartViewModel builds two of them, pairing the left label with true and the right label
 * with false.
 */
using System.Diagnostics.CodeAnalysis;

namespace Ralsalor.NavigatorPane.ViewModels
{
    [SuppressMessage(category: "Style", checkId: "IDE1006", Justification = "False alarm raised by getters.")]
    public class PaddingDirection
    {
        #region Fields

        private readonly string _name;
        private readonly bool _value;

        #endregion

        #region Constructors

        public PaddingDirection(string name, bool value)
        {
            _name = name;
            _value = value;
        }

        #endregion

        #region Properties (public)

        public string Name => _name;

        public bool Value => _value;

        #endregion
    }
}
