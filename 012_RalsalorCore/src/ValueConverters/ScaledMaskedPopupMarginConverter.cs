/*
 * Computes a popup margin that offsets content narrower than a minimum width, with the minimum
 * adjusted for the horizontal scale.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Ralsalor.Core.ValueConverters
{
    public class ScaledMaskedPopupMarginConverter : IMultiValueConverter
    {
        #region Members

        private const double MinimalWidth = 60.0;

        #endregion

        #region Methods

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Expects the actual width, the horizontal scale and a padding Thickness in that
            // order; values of other types make these casts throw.
            var actualWidth = (double)values[0];
            var scaleX = (double)values[1];
            var padding = (Thickness)values[2];

            // A zero scale is treated as 1 so the division cannot fail.
            var scaleXInv = scaleX == 0 ? 1.0 : 1.0 / scaleX;

            if (actualWidth >= MinimalWidth * scaleXInv)
            {
                return new Thickness(0.0);
            }

            // Takes half the shortfall; with scale 2 the minimum is 30, so width 20 gives 5, which
            // is then multiplied by the padding's Left and Top, so padding 1 yields
            // Thickness(5,5,0,0).
            var supplement = (MinimalWidth * scaleXInv - actualWidth) / 2;
            return new Thickness(supplement * padding.Left, supplement * padding.Top, 0.0, 0.0);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
