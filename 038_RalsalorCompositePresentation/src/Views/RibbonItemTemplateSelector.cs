/*
 * Checks the group, row and label types first, then walks the item's class chain for three generic
 * base types in a fixed order. The first match wins, so an item deriving from more than one of
 * them gets the earliest template.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.CompositePresentation.Views
{
    /// <summary>
    /// Picks the template of a ribbon item by the kind of its view model: toggles, item lists
    /// (combos, galleries), buttons with a parameter, button groups and rows, labels; any other item
    /// is a button.
    /// </summary>
    public class RibbonItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ButtonTemplate { get; set; }

        public DataTemplate ParameterizedButtonTemplate { get; set; }

        public DataTemplate ToggleTemplate { get; set; }

        public DataTemplate ItemsTemplate { get; set; }

        public DataTemplate LabelTemplate { get; set; }

        public DataTemplate ButtonGroupTemplate { get; set; }

        public DataTemplate ButtonsRowTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            switch (item)
            {
                // Type patterns also match subclasses, and both group kinds share one template.
                case RibbonButtonGroupViewModel _:
                case RibbonButtonWrapGroupViewModel _:
                    return ButtonGroupTemplate;
                case RibbonButtonsRowViewModel _:
                    return ButtonsRowTemplate;
                case RibbonLabelWithIconViewModel _:
                    return LabelTemplate;
            }

            // A type pattern cannot match an open generic definition, so the reflection walk is
            // used instead; a closed form with any type argument counts.
            if (Derives(item, typeof(RibbonCheckBoxViewModel<>)))
            {
                return ToggleTemplate;
            }

            if (Derives(item, typeof(RibbonItemsButtonWithParamatersViewModel<,>)))
            {
                return ItemsTemplate;
            }

            return Derives(item, typeof(ParameterizedRibbonButtonViewModel<>)) ? ParameterizedButtonTemplate : ButtonTemplate;
        }

        private static bool Derives(object item, Type genericTypeDefinition)
        {
            // Starts at the runtime type and follows BaseType up the chain, without checking
            // interfaces. A null item yields false and falls through to ButtonTemplate.
            for (var type = item?.GetType(); type != null; type = type.BaseType)
            {
                if (type.IsGenericType && type.GetGenericTypeDefinition() == genericTypeDefinition)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
