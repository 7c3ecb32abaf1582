using System;
using System.Globalization;
using System.Windows;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Prism.Mvvm;

namespace Ralsalor.NavigatorPane.ViewModels.MarkerComponents
{
    /// <summary>
    /// View-model for one character of a text component; its layout values are fixed at
    /// construction and only recomputed when Refresh is called.
    /// </summary>
    public class TextBoxCharViewModel : BindableBase, ITextBoxCharViewModel
    {
        private readonly int _index;

        private const string FontFamilyTemplate = "{0}";
        private const string FontFamilyUnderlineTemplate = "/Ralsalor.Resources;Component/Fonts/#RalsalorUnderline, {0}";

        private readonly string _fontFamilyName;
        private double _fontSize;
        private readonly ITextBoxSettings _textBoxSettings;

        public TextBoxCharViewModel(double fontSize, int height, ITextBoxSettings textBoxSettings, char character, int index, string fontFamilyName, bool isUnderline)
        {
            _index = index;
            FontSize = fontSize;
            Height = height;
            Character = character;
            _textBoxSettings = textBoxSettings;

            // With underline the custom underline font is listed first and the requested family
            // becomes the fallback, so glyphs it lacks still render.
            _fontFamilyName = String.Format(CultureInfo.InvariantCulture, isUnderline ? FontFamilyUnderlineTemplate : FontFamilyTemplate, fontFamilyName);

            // Runs last because it reads Character, Height and the settings assigned above.
            Refresh();
        }

        /// <summary>
        /// Название шрифта для символа
        /// </summary>
        public string FontFamilyName => _fontFamilyName;

        /// <summary>
        /// Размер шрфита для отображаемого символа
        /// </summary>
        public double FontSize
        {
            get => _fontSize;
            set => _fontSize = value;
        }

        /// <summary>
        /// Настройки текстового компонента
        /// </summary>
        public ITextBoxSettings TextBoxSettings => _textBoxSettings;

        /// <summary>
        /// Высота символа в пикселах
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// Ширина символа в пикселах
        /// </summary>
        public int CharWidth { get; private set; }

        /// <summary>
        /// Угол поворота символа
        /// </summary>
        public int RotateAngle { get; private set; }

        /// <summary>
        /// Координата X для центрирования точки поворота
        /// </summary>
        public double RotateCenterX { get; private set; }

        /// <summary>
        /// Координата Y для центрирования точки поворота
        /// </summary>
        public double RotateCenterY { get; private set; }

        /// <summary>
        /// Масштаб символа по горизонтали
        /// </summary>
        public decimal FontScaleX { get; private set; }

        /// <summary>
        /// Отступ отображения символа от предыдущего при горизонтальной ориентации
        /// </summary>
        public Thickness Margin { get; private set; }

        /// <summary>
        /// Символ
        /// </summary>
        public char Character { get; set; }

        /// <summary>
        /// Пересчитывает параметры символа после изменения настроек
        /// </summary>
        public void Refresh()
        {
            // The first character gets no leading gap, so spacing only separates neighbours: with
            // Narrow spacing a three-character line gets margins 0, 6, 6.
            var charSpacing = _index == 0 ? 0 : TextBoxSettings.CharSpacing;

            // In vertical orientation the margin is always zero; the spacing setting then has no
            // effect here.
            Margin = TextBoxSettings.Orientation == Orientation.Vertical
                ? new Thickness(0, 0, 0, 0)
                : new Thickness(charSpacing, 0, 0, 0);

            // Dense width halves the glyph horizontally, except for symbols SymbolHelper reports
            // as electric, which keep full width.
            FontScaleX = TextBoxSettings.FontWidth == FontWidth.Dense && !SymbolHelper.IsElectricSymbol(Character) ? 0.5M : 1M;
            CharWidth = TextBoxSettings.SymbolWidth;
            // The pivot sits at the centre of the scaled glyph: width 36 with Dense scale 0.5
            // gives RotateCenterX 9.
            RotateCenterX = (double) (FontScaleX * CharWidth) / 2;
            RotateCenterY = Height / 2.0;
            // Vertical text is turned a quarter turn counter-clockwise around that pivot.
            RotateAngle = TextBoxSettings.Orientation == Orientation.Horizontal ? 0 : -90;
        }
    }
}
