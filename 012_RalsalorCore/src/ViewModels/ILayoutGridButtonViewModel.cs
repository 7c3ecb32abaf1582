/*
 * A layout grid cell button that carries grid component settings and WPF content. It has
 * mouse-over, selectable, selected and valid flags, plus a read-only Locus.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using System;
using System.Windows;
using System.Windows.Input;

namespace Ralsalor.Core.ViewModels
{
    public interface ILayoutGridButtonViewModel : ILayoutGridCellViewModel
    {
        IGridComponentSettings GridComponentSettings { get; set; }

        bool IsMouseOver { get; set; }

        bool IsSelectable { get; set; }

        bool IsSelected { get; set; }

        bool IsValid { get; set; }

        int Locus { get; }

        FrameworkElement Content { get; set; }

        /// <summary>
        /// The callback receives the button itself, so the listener gets the hovered cell as its
        /// argument.
        /// </summary>
        Action<ILayoutGridButtonViewModel> HoveredCellChangedAction { get; set; }

        void OnMouseEnter(object sender, MouseEventArgs mouseEventArgs);
    }
}
