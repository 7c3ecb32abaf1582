/*
 * Holds the layout data for one character of a text box preview. The constructor stores the font
 * size, height, settings, character, position index and font family, then calls Refresh. Refresh
 * derives the left margin from the character spacing, the horizontal scale from the font width,
 * and the width, rotation centre and angle from the settings. No setter raises change
 * notification, so bindings only see the values present when they first read them.
 */
namespace Ralsalor.Markers.Components.ViewModels
{
  using System.Globalization;
  using Core.MarkerComponents;
  using Core.ViewModels.MarkerComponents;
  using Norbeza.Core.Components.Enums;
  using Norbeza.Core.Components.Models.Ralsalor.Abstract;
  using Prism.Mvvm;
  using ITextBoxSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.ITextBoxSettings;
  using Orientation = Norbeza.Core.Components.Enums.Orientation;
  using FontWidth = Norbeza.Core.Components.Enums.FontWidth;

  public class TextBoxCharViewModel : BindableBase, ITextBoxCharViewModel
  {
    private readonly int index;
    private const string previewFontFamilyFormat = "{0}";
    /// <summary>
    /// In the underline form, the resource font comes first in the comma-separated family list and
    /// the requested family follows as the fallback.
    /// </summary>
    private const string previewFontFamilyFormatUnderline = "/Ralsalor.Resources;Component/Fonts/#RalsalorUnderline, {0}";
    private readonly string fontFamilyName;
    private double fontSize;
    private readonly ITextBoxSettings textBoxSettings;
    private int height;
    private int charWidth;
    private int rotateAngle;
    private double rotateCenterX;
    private double rotateCenterY;
    private decimal fontScaleX;
    private System.Windows.Thickness margin;
    private char character;

    public TextBoxCharViewModel(double fontSize, int height, ITextBoxSettings textBoxSettings, char character, int index, string fontFamilyName, bool isUnderline)
    {
      this.index = index;
      FontSize = fontSize;
      Height = height;
      Character = character;
      // The settings must be stored before Refresh runs, because Refresh reads every layout value
      // from them.
      this.textBoxSettings = textBoxSettings;
      // The invariant culture keeps the formatted family string independent of the current UI
      // culture.
      this.fontFamilyName = string.Format(CultureInfo.InvariantCulture, isUnderline ? previewFontFamilyFormatUnderline : previewFontFamilyFormat, fontFamilyName);
      Refresh();
    }

    public string FontFamilyName => fontFamilyName;

    public double FontSize
    {
      get { return fontSize; }
      set { fontSize = value; }
    }

    public ITextBoxSettings TextBoxSettings => textBoxSettings;

    public int Height
    {
      get { return height; }
      set { height = value; }
    }

    public int CharWidth
    {
      get { return charWidth; }
      private set { charWidth = value; }
    }

    public int RotateAngle
    {
      get { return rotateAngle; }
      private set { rotateAngle = value; }
    }

    public double RotateCenterX
    {
      get { return rotateCenterX; }
      private set { rotateCenterX = value; }
    }

    public double RotateCenterY
    {
      get { return rotateCenterY; }
      private set { rotateCenterY = value; }
    }

    public decimal FontScaleX
    {
      get { return fontScaleX; }
      private set { fontScaleX = value; }
    }

    public System.Windows.Thickness Margin
    {
      get { return margin; }
      private set { margin = value; }
    }

    public char Character
    {
      get { return character; }
      set { character = value; }
    }

    public void Refresh()
    {
      // Only the first character has no leading gap. With a CharSpacing of 2, the characters at
      // index 1 and later each get a left margin of 2.
      int charSpacing = index == 0 ? 0 : TextBoxSettings.CharSpacing;
      // Center orientation drops the spacing for every character, including those after the first.
      Margin = TextBoxSettings.Orientation == Orientation.Center ? new System.Windows.Thickness(0, 0, 0, 0) : new System.Windows.Thickness(charSpacing, 0, 0, 0);

      // Narrow width halves the horizontal scale, except for electric symbols, which stay at full
      // width.
      FontScaleX = TextBoxSettings.FontWidth == FontWidth.Narrow && !SymbolHelper.IsElectricSymbol(character) ? 0.5m : 1.0m;
      CharWidth = TextBoxSettings.SymbolWidth;

      // The centre uses the scaled width. For example, a SymbolWidth of 10 in narrow mode gives
      // 0.5 × 10 / 2 = 2.5, and a Height of 20 gives a centre Y of 10.
      RotateCenterX = (double)(FontScaleX * CharWidth) / 2 ;
      RotateCenterY = Height / 2.0;
      // Every orientation other than Normal, including Center, rotates the character by -90
      // degrees.
      RotateAngle = TextBoxSettings.Orientation == Orientation.Normal ? 0 : -90;
    }
  }
}
