/*
 * Creates the text run view model for a piece of text according to its baseline alignment, with
 * one overload for the WPF enum and one for the component model's enum, both mapping the same way.
 */
using Ralsalor.Core.ViewModels.MarkerComponents;
using System.Windows;
using ComponentBaselineAlignment = Norbeza.Core.Components.Enums.BaselineAlignment;

namespace Ralsalor.Core.Services
{
    public static class TextRunViewModelBuilder
    {
        public static ITextBoxRunViewModel CreateFor(BaselineAlignment baselineAlignment, string text)
        {
            switch (baselineAlignment)
            {
                case BaselineAlignment.Subscript:
                    return new SubscriptTextBoxRunViewModel(text);
                case BaselineAlignment.Superscript:
                    return new SuperscriptTextBoxRunViewModel(text);
                default:
                    // Every other alignment value falls back to a plain text run instead of
                    // raising an error.
                    return new TextRunViewModel(text);
            }
        }

        public static ITextBoxRunViewModel CreateFor(ComponentBaselineAlignment baselineAlignment, string text)
        {
            switch (baselineAlignment)
            {
                case ComponentBaselineAlignment.Subscript:
                    return new SubscriptTextBoxRunViewModel(text);
                case ComponentBaselineAlignment.Superscript:
                    return new SuperscriptTextBoxRunViewModel(text);
                default:
                    // As in the WPF overload, unmatched values get a plain text run.
                    return new TextRunViewModel(text);
            }
        }
    }
}
