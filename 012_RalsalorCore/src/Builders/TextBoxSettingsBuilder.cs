/*
 * Staged builder contract for text box settings, with two branches after the id. One branch is a
 * placement chain of row, column, row span, column span, area and locus. The other is a properties
 * chain of font size, font width, spacing, alignment, orientation and margin mode. Both chains end
 * at the same creator, whose Build returns ITextBoxSettings.
 */
using System;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Core.Builders
{
    public interface ITextBoxSettingsIdBuilder
    {
        ITextBoxSettingsVariantBuilder WithId(Guid id);
    }

    public interface ITextBoxSettingsVariantBuilder
    {
        /// <summary>
        /// Choosing one branch rules out the other, so through these interfaces a single build sets
        /// either placement or properties.
        /// </summary>
        ITextBoxSettingsRowBuilder WithPlacement();
        ITextBoxSettingsFontSizeBuilder WithProperties();
    }

    public interface ITextBoxSettingsRowBuilder
    {
        IColumnBuilder WithRow(int row);
    }

    public interface IColumnBuilder
    {
        IRowSpanBuilder WithColumn(int column);
    }

    public interface IRowSpanBuilder
    {
        IColumnSpanBuilder WithRowSpan(int rowSpan);
    }

    public interface IColumnSpanBuilder
    {
        /// <summary>
        /// The placement chain continues in IAreaBuilder, then ILocusBuilder, before reaching the
        /// creator.
        /// </summary>
        IAreaBuilder WithColumnSpan(int columnSpan);
    }

    public interface ILocusBuilder
    {
        ITextBoxSettingsCreator WithLocus(int locus);
    }

    public interface ITextBoxSettingsFontSizeBuilder
    {
        ITextBoxSettingsFontWidthBuilder WithFontSize(decimal fontSize);
    }

    public interface ITextBoxSettingsFontWidthBuilder
    {
        ITextBoxSettingsSpacingBuilder WithFontWidth(FontWidth fontWidth);
    }

    public interface ITextBoxSettingsSpacingBuilder
    {
        ITextBoxSettingsAlignmentBuilder WithSpacing(Spacing spacing);
    }

    public interface ITextBoxSettingsAlignmentBuilder
    {
        ITextBoxSettingsOrientationBuilder WithAlignment(Alignment alignment);
    }

    public interface ITextBoxSettingsOrientationBuilder
    {
        ITextBoxSettingsMarginModeBuilder WithOrientation(Orientation orientation);
    }

    public interface ITextBoxSettingsMarginModeBuilder
    {
        ITextBoxSettingsCreator WithMarginMode(MarginMode marginMode);
    }

    public interface ITextBoxSettingsCreator
    {
        ITextBoxSettings Build();
    }
}
