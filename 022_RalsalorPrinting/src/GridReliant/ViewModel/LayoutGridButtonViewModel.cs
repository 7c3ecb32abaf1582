/*
 * Backs one selectable cell of a layout grid, built from an IGridComponentSettings. The
 * constructor copies the cell's position and spans, and takes its visual content from the first
 * content generator that accepts the settings. It also picks a background colour from the document
 * colour code. Two callbacks report back to the owner: selectionChanged on every IsSelected
 * assignment, and HoveredCellChangedAction on mouse enter.
 */
namespace Ralsalor.Printing.GridReliant.ViewModel
{
    using System;
    using System.Linq;
    using Core.ViewModels;
    using Domain.Entities;
    using AppSettings = Ralsalor.Domain.Entities.AppSettings;
    using Prism.Mvvm;
    using Ralsalor.Printing.GridReliant.Services.CellContentGenerators;
    using System.Windows;
    using System.Windows.Input;
    using Norbeza.Core.Components.Models.Ralsalor.Abstract;

    public class LayoutGridButtonViewModel : BindableBase, ILayoutGridButtonViewModel, ILayoutGridCellViewModel
    {
        public IGridComponentSettings GridComponentSettings { get; set; }

        private bool isSelected;

        private int row;

        private int column;

        private int rowSpan;

        private int columnSpan;

        private FrameworkElement content;

        private bool isSelectable;

        /// <summary>
        /// Invoked without a null check on every IsSelected set, even when the value is unchanged,
        /// so it must be supplied.
        /// </summary>
        private readonly Action selectionChanged;

        /// <summary>
        /// Read once from the settings at construction; assigning a different GridComponentSettings
        /// later does not change Locus.
        /// </summary>
        private readonly int locus;

        public int Row
        {
            get => this.row;

            set
            {
                this.row = value;
                this.RaisePropertyChanged("Row");
            }
        }

        public int Column
        {
            get => this.column;

            set
            {
                this.column = value;
                this.RaisePropertyChanged("Column");
            }
        }

        public int RowSpan
        {
            get => this.rowSpan;

            set
            {
                this.rowSpan = value;
                this.RaisePropertyChanged("RowSpan");
            }
        }

        public int ColumnSpan
        {
            get => this.columnSpan;

            set
            {
                this.columnSpan = value;
                this.RaisePropertyChanged("ColumnSpan");
            }
        }

        public int Locus => this.locus;

        public FrameworkElement Content
        {
            get => this.content;

            set
            {
                this.content = value;
                this.RaisePropertyChanged("Content");
            }
        }

        /// <summary>
        /// IsValid, IsMouseOver and BackgroundColor raise no PropertyChanged, so bindings see only
        /// the value present when they first read it.
        /// </summary>
        private bool isValid;

        public bool IsValid
        {
            get => this.isValid;

            set => this.isValid = value;
        }

        private bool isMouseOver;

        public bool IsMouseOver
        {
            get => this.isMouseOver;

            set => this.isMouseOver = value;
        }

        public bool IsSelectable
        {
            get => this.isSelectable;

            set
            {
                this.isSelectable = value;
                this.RaisePropertyChanged("IsSelectable");
            }
        }

        public bool IsSelected
        {
            get => this.isSelected;

            set
            {
                this.isSelected = value;
                this.RaisePropertyChanged("IsSelected");
                // Runs after the notification, so the owner's callback observes the new selection
                // state.
                this.selectionChanged();
            }
        }

        private string backgroundColor;

        public string BackgroundColor
        {
            get => this.backgroundColor;

            set => this.backgroundColor = value;
        }

        private Action<ILayoutGridButtonViewModel> hoveredCellChangedAction;

        public Action<ILayoutGridButtonViewModel> HoveredCellChangedAction
        {
            get => this.hoveredCellChangedAction;

            set => this.hoveredCellChangedAction = value;
        }

        public void OnMouseEnter(object sender, MouseEventArgs mouseEventArgs)
        {
            // The null-conditional makes mouse-enter a no-op when no hover callback was given.
            this.HoveredCellChangedAction?.Invoke(this);
        }

        public LayoutGridButtonViewModel(
            ICellContentGenerator[] cellContentGenerators,
            IGridComponentSettings gridComponentSettings,
            string backgroundColorCode,
            Action<ILayoutGridButtonViewModel> hoveredCellChangedAction,
            Action selectionChanged)
        {
            this.selectionChanged = selectionChanged;
            this.locus = gridComponentSettings.Locus;

            this.Row = gridComponentSettings.Row;
            this.Column = gridComponentSettings.Col;
            this.RowSpan = gridComponentSettings.RowSpan;
            this.ColumnSpan = gridComponentSettings.ColSpan;
            this.GridComponentSettings = gridComponentSettings;
            this.IsValid = true;
            // Order matters: the first generator whose IsSupported accepts the settings wins. If
            // none does, or the array is empty, Content is null.
            this.Content = cellContentGenerators.FirstOrDefault(x => x.IsSupported(gridComponentSettings))?.GenerateContent(gridComponentSettings);
            this.HoveredCellChangedAction = hoveredCellChangedAction;
            // For example, Ral9011 or Ral9010 gives "#1B1B1B"; any other code, including null,
            // gives "white".
            this.BackgroundColor = backgroundColorCode == AppSettings.ColorCodes.Ral9011 || backgroundColorCode == AppSettings.ColorCodes.Ral9010 ?  "#1B1B1B" : "white";
            this.IsSelectable = true;
        }
    }
}
