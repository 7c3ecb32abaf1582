/*
 * Fills one TextBoxSettings object through staged calls that branch after the id. WithPlacement
 * leads through row, column, row span, column span, area and locus. WithProperties leads through
 * font size, width, spacing, alignment, orientation and margin mode. Each path ends at the creator
 * stage, so one chain sets only one group, and this builder leaves the other group's properties as
 * the new object had them. Build returns the same object the setters wrote to, not a copy.
 */
using System;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Ralsalor.Core.Builders;

namespace Ralsalor.NavigatorPane.Builders {
    /// <summary>
    /// Staged builder of text box settings. After the id either the grid placement (row, column,
    /// spans, area, locus) or the text properties (font size, width, spacing, alignment,
    /// orientation, margin mode) are given; Build returns the one settings object the builder
    /// fills.
    /// </summary>
    public class TextBoxSettingsBuilder : ITextBoxSettingsBuilder, ITextBoxSettingsCreator,
        ITextBoxSettingsVariantBuilder, ITextBoxSettingsRowBuilder, IColumnBuilder, IRowSpanBuilder,
        IColumnSpanBuilder, IAreaBuilder, ILocusBuilder, ITextBoxSettingsFontSizeBuilder,
        ITextBoxSettingsFontWidthBuilder, ITextBoxSettingsSpacingBuilder, ITextBoxSettingsAlignmentBuilder,
        ITextBoxSettingsOrientationBuilder, ITextBoxSettingsMarginModeBuilder {
        /// <summary>
        /// One instance per builder; later setter calls change settings that Build has already
        /// returned.
        /// </summary>
        private readonly ITextBoxSettings _instance = new TextBoxSettings();

        public ITextBoxSettings Build() {
            return _instance;
        }

        public ITextBoxSettingsVariantBuilder WithId(Guid id) {
            _instance.Id = id;
            return this;
        }

        /// <summary>
        /// Sets nothing; it only switches the returned stage type to the grid placement path.
        /// </summary>
        public ITextBoxSettingsRowBuilder WithPlacement() {
            return this;
        }

        /// <summary>
        /// Sets nothing; it only switches the returned stage type to the text properties path.
        /// </summary>
        public ITextBoxSettingsFontSizeBuilder WithProperties() {
            return this;
        }

        public IColumnBuilder WithRow(int row) {
            _instance.Row = row;
            return this;
        }

        /// <summary>
        /// The column is stored in the Col property.
        /// </summary>
        public IRowSpanBuilder WithColumn(int column) {
            _instance.Col = column;
            return this;
        }

        public IColumnSpanBuilder WithRowSpan(int rowSpan) {
            _instance.RowSpan = rowSpan;
            return this;
        }

        /// <summary>
        /// The column span is stored in the ColSpan property.
        /// </summary>
        public IAreaBuilder WithColumnSpan(int columnSpan) {
            _instance.ColSpan = columnSpan;
            return this;
        }

        public ILocusBuilder WithArea(int area) {
            _instance.Area = area;
            return this;
        }

        /// <summary>
        /// Ends the placement path.
        /// </summary>
        public ITextBoxSettingsCreator WithLocus(int locus) {
            _instance.Locus = locus;
            return this;
        }

        public ITextBoxSettingsFontWidthBuilder WithFontSize(decimal fontSize) {
            _instance.FontSize = fontSize;
            return this;
        }

        public ITextBoxSettingsSpacingBuilder WithFontWidth(FontWidth fontWidth) {
            _instance.FontWidth = fontWidth;
            return this;
        }

        public ITextBoxSettingsAlignmentBuilder WithSpacing(Spacing spacing) {
            _instance.Spacing = spacing;
            return this;
        }

        public ITextBoxSettingsOrientationBuilder WithAlignment(Alignment alignment) {
            _instance.Alignment = alignment;
            return this;
        }

        public ITextBoxSettingsMarginModeBuilder WithOrientation(Orientation orientation) {
            _instance.Orientation = orientation;
            return this;
        }

        /// <summary>
        /// Ends the properties path.
        /// </summary>
        public ITextBoxSettingsCreator WithMarginMode(MarginMode marginMode) {
            _instance.MarginMode = marginMode;
            return this;
        }
    }
}
