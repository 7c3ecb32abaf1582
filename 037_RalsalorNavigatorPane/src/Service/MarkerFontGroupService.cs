/*
 * Drives the font toolbar for markers. It covers spacing, width, size, family, bold, italic and
 * underline, with separate line-by-line variants for width and size. Each command's can-execute
 * check reads the current marker selection and the focused component. Each execute wraps the
 * chosen value in a trackable command and publishes it on RunUndoRedoCommandEvent instead of
 * changing markers itself. The base class calls back on selection, focus and navigator-model
 * changes. Those callbacks publish the current font values, or null where they differ or are
 * unknown, and re-raise CanExecuteChanged so bound controls refresh.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Prism.Commands;
using Prism.Events;
using Ralsalor.Business.Command;
using Ralsalor.Business.Events;
using Ralsalor.Business.Service;
using Ralsalor.Core;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Core.Views;
using Ralsalor.NavigatorPane.Command.ComponentSettings;
using Bold = Norbeza.Core.Components.Enums.Bold;
using FontWidth = Norbeza.Core.Components.Enums.FontWidth;
using ITextBoxSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.ITextBoxSettings;
using Italic = Norbeza.Core.Components.Enums.Italic;
using Spacing = Norbeza.Core.Components.Enums.Spacing;
using Underline = Norbeza.Core.Components.Enums.Underline;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;

namespace Ralsalor.NavigatorPane.Service
{
    /// <summary>
    /// Locker, ReloadMode, NavigatorViewModel, FocusedComponentViewModel and
    /// PublishNewSettingsValue come from OperateOnMarkerLineByLineServiceBase.
    /// </summary>
    public class MarkerFontGroupService: OperateOnMarkerLineByLineServiceBase,IMarkerFontGroupService, IMarkerSettingsService
    {
        #region Const and fields

        /// <summary>
        /// Each command is created once in the constructor, and the matching public properties hand
        /// out these same instances for binding.
        /// </summary>
        private readonly StructDelegateCommand<Spacing> changeFontSpacing;
        private readonly StructDelegateCommand<FontWidth> changeFontWidth;
        private readonly StructDelegateCommand<FontWidth> changeFontWidthLineByLine;
        private readonly StructDelegateCommand<decimal> changeFontSizeLineByLine;
        private readonly StructDelegateCommand<decimal> changeFontSize;
        private readonly StructDelegateCommand<FontFamilyArg> changeFontFamily;
        private readonly StructDelegateCommand<Bold> changeBold;
        private readonly StructDelegateCommand<Italic> changeItalic;
        private readonly StructDelegateCommand<Underline> changeUnderline;
        #endregion

        #region Ctors and Dtors

        /// <summary>
        /// The line-by-line width and size commands share CanChangeFontWidth and CanChangeFontSize
        /// with their whole-marker counterparts, so both variants are enabled and disabled
        /// together.
        /// </summary>
        public MarkerFontGroupService(IEventAggregator eventAggregator)
            : base(eventAggregator)
        {
            changeFontSpacing= new StructDelegateCommand<Spacing>(ApplyChangeFontSpacing, CanChangeFontSpacing);
            changeFontWidth = new StructDelegateCommand<FontWidth>(ApplyChangeFontWidth, CanChangeFontWidth);
            changeFontWidthLineByLine = new StructDelegateCommand<FontWidth>(ApplyChangeFontWidthLineByLine, CanChangeFontWidth);
            changeFontSizeLineByLine = new StructDelegateCommand<decimal>(ApplyChangeFontSizeLineByLine, CanChangeFontSize);
            changeFontSize = new StructDelegateCommand<decimal>(ApplyChangeFontSize, CanChangeFontSize);
            changeFontFamily= new StructDelegateCommand<FontFamilyArg>(ApplyChangeFontFamily, CanChangeFontFamily);
            changeBold = new StructDelegateCommand<Bold>(ApplyChangeBold, CanChangeBold);
            changeItalic= new StructDelegateCommand<Italic>(ApplyChangeItalic, CanChangeItalic);
            changeUnderline = new StructDelegateCommand<Underline>(ApplyChangeUnderline, CanChangeUnderline);
        }

        /// <summary>
        /// A null value or ReloadMode skips the change. Otherwise this builds
        /// ChangeFontSizeLineByLine from the view model, value, this service and the aggregator,
        /// and publishes it while still holding Locker.
        /// </summary>
        private void ApplyChangeFontSizeLineByLine(decimal? e)
        {
            lock (Locker)
            {
                if (e == null||ReloadMode) return;
                ITrackableCommand command = new ChangeFontSizeLineByLine( NavigatorViewModel, e, this,
                    EventAggregator);
                EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(command);
            }
        }

        /// <summary>
        /// Same flow as the line-by-line size handler, building ChangeFontWidthLineByLine for the
        /// chosen width instead.
        /// </summary>
        private void ApplyChangeFontWidthLineByLine(FontWidth? e)
        {
            lock (Locker)
            {
                if (e == null|| ReloadMode) return;
                ITrackableCommand command = new ChangeFontWidthLineByLine( NavigatorViewModel, e, this,
                    EventAggregator);
                EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(command);
            }
        }
        #endregion

        #region IServices Members
        public StructDelegateCommand<Spacing> ChangeFontSpacing => changeFontSpacing;
        public StructDelegateCommand<FontWidth> ChangeFontWidth => changeFontWidth;

        public StructDelegateCommand<FontWidth> ChangeFontWidthLineByLine => changeFontWidthLineByLine;
        public StructDelegateCommand<decimal> ChangeFontSizeLineByLine => changeFontSizeLineByLine;
        public StructDelegateCommand<decimal> ChangeFontSize => changeFontSize;
        public StructDelegateCommand<FontFamilyArg> ChangeFontFamily => changeFontFamily;
        public StructDelegateCommand<Bold> ChangeBold => changeBold;
        public StructDelegateCommand<Italic> ChangeItalic => changeItalic;
        public StructDelegateCommand<Underline> ChangeUnderline => changeUnderline;

        /// <summary>
        /// The argument is ignored. The command is enabled only when at least one marker controller
        /// is selected and the focus is either nothing or a text box.
        /// </summary>
        private bool CanChangeItalic(Italic? e)
        {
            lock (Locker)
            {
                return IsSelectedMarker() && IsFocusNotGridComponent();
            }
        }

        private bool CanChangeBold(Bold? e)
        {
            lock (Locker)
            {
                return IsSelectedMarker() && IsFocusNotGridComponent();
            }
        }

        private bool CanChangeUnderline(Underline? e)
        {
            lock (Locker)
            {
                return IsSelectedMarker() && IsFocusNotGridComponent();
            }
        }

        /// <summary>
        /// Unlike the size, width, family and spacing handlers, this one and the italic and bold
        /// handlers run without taking Locker. Null or ReloadMode still skips publishing.
        /// </summary>
        private void ApplyChangeUnderline(Underline? e)
        {
            if (e == null || ReloadMode) return;
            var cmd = new ChangeUnderline(NavigatorViewModel, e, this,EventAggregator);
            EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(cmd);
        }

        private void ApplyChangeItalic(Italic? e)
        {
            if (e == null|| ReloadMode) return;
            var cmd = new ChangeItalic(NavigatorViewModel, e, this,EventAggregator);
            EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(cmd);
        }

        private void ApplyChangeBold(Bold? e)
        {
            if (e == null|| ReloadMode) return;
            var cmd = new ChangeBold(NavigatorViewModel, e, this,EventAggregator);
            EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(cmd);
        }

        /// <summary>
        /// The FontFamilyArg value is passed as-is into ChangeFontFamily and published inside the
        /// lock.
        /// </summary>
        private void ApplyChangeFontFamily(FontFamilyArg? e)
        {
            lock (Locker)
            {
                if (e == null || ReloadMode) return;
                var cmd = new ChangeFontFamily(NavigatorViewModel, e, this,
                    EventAggregator);
                EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(cmd);
            }
        }
        private bool CanChangeFontFamily(FontFamilyArg? e)
        {
            lock (Locker)
            {
                return IsSelectedMarker() && IsFocusNotGridComponent();
            }
        }
        private bool CanChangeFontSize(decimal? e)
        {
            lock (Locker)
            {
                return IsSelectedMarker() && IsFocusNotGridComponent();
            }
        }
        /// <summary>
        /// Null-conditional access makes a missing view model or a null controller list yield null,
        /// and null &gt; 0 is false. For example, no view model gives false, and two selected
        /// controllers give true.
        /// </summary>
        private bool IsSelectedMarker()
        {
            return NavigatorViewModel?.SelectedMarkerControllers?.Count > 0;
        }

        /// <summary>
        /// Any focused component that is not an ITextBoxComponentViewModel, such as a grid
        /// component, makes this false and disables the font commands that check it.
        /// </summary>
        private bool IsFocusNotGridComponent()
        {
            return FocusedComponentViewModel==null || FocusedComponentViewModel is ITextBoxComponentViewModel;
        }

        private bool CanChangeFontWidth(FontWidth? e)
        {
            lock (Locker)
            {
                return IsSelectedMarker() && IsFocusNotGridComponent();
            }
        }

        /// <summary>
        /// Spacing checks only the selection and skips the focus test, so it stays enabled while a
        /// grid component is focused.
        /// </summary>
        private bool CanChangeFontSpacing(Spacing? e)
        {
            lock (Locker)
            {
                return IsSelectedMarker();
            }
        }

        /// <summary>
        /// Whole-marker counterpart of the line-by-line size handler, publishing ChangeFontSize
        /// under the same null and ReloadMode guards.
        /// </summary>
        private void ApplyChangeFontSize(decimal? e)
        {
            lock (Locker)
            {
                if (e == null || ReloadMode) return;
                ITrackableCommand command = new ChangeFontSize( NavigatorViewModel, e, this,
                    EventAggregator);
                EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(command);
            }
        }

        private void ApplyChangeFontWidth(FontWidth? e)
        {
            lock (Locker)
            {
                if (e == null|| ReloadMode) return;
                ITrackableCommand command = new ChangeFontWidth( NavigatorViewModel, e, this,
                    EventAggregator);
                EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(command);
            }
        }

        /// <summary>
        /// Publishes ChangeSpacing for the chosen spacing once the null and ReloadMode checks pass.
        /// </summary>
        private void ApplyChangeFontSpacing(Spacing? e)
        {
            lock (Locker)
            {
                if (e == null|| ReloadMode) return;
                ITrackableCommand command = new ChangeSpacing( NavigatorViewModel, e, this,
                    EventAggregator);
                EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(command);
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Refresh happens only when the selection state flips. For example, if the old model had a
        /// selection and the new one has none, this compares true with false and raises. Equal
        /// states return early.
        /// </summary>
        protected override void NavigatorViewModelReplaced(bool isPreviousModel, bool isPreviousSelected)
        {
            if(isPreviousSelected==IsSelectedMarker()) return;
            RaiseCanExecuteChanged();
        }
        /// <summary>
        /// Covers all nine commands, three directly and six through
        /// LineByLineRaiseCanExecuteChanged.
        /// </summary>
        private void RaiseCanExecuteChanged()
        {
            ChangeFontSpacing.RaiseCanExecuteChanged();
            ChangeFontWidth.RaiseCanExecuteChanged();
            ChangeFontSize.RaiseCanExecuteChanged();
            LineByLineRaiseCanExecuteChanged();
        }

        /// <summary>
        /// Focus callbacks call this helper alone. The whole-marker spacing, width and size
        /// commands are refreshed only through RaiseCanExecuteChanged.
        /// </summary>
        private void LineByLineRaiseCanExecuteChanged()
        {
            ChangeFontWidthLineByLine.RaiseCanExecuteChanged();
            ChangeFontSizeLineByLine.RaiseCanExecuteChanged();
            ChangeFontFamily.RaiseCanExecuteChanged(); 
            ChangeBold.RaiseCanExecuteChanged();
            ChangeUnderline.RaiseCanExecuteChanged();
            ChangeItalic.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Gathers text-box settings from every selected marker's view model. It then publishes
        /// either their shared values or cleared values, and always refreshes all commands at the
        /// end.
        /// </summary>
        protected override void SelectedMarkerChanged()
        {
            var controllers = NavigatorViewModel.SelectedMarkerControllers;
            // A null view model contributes an empty list instead of failing, and OfType drops
            // component settings that are not text-box settings. A null controller list leaves
            // list null.
            List<ITextBoxSettings> list =controllers?.Select(x => x.ViewModel)
                .SelectMany(x => x?.GetComponentsSettings() ?? new List<IComponentSettings>()).OfType<ITextBoxSettings>()
                .ToList();

            // Both a null list and an empty list take the ClearSettings branch.
            if (list?.Count > 0)
            {
                // The first text box serves as the reference value that every other one is
                // compared with.
                ITextBoxSettings settings = list.First();
                SetNewSettingsFromExsistingMarkers(list, settings);
            }
            else
            {
                ClearSettings();
            }
            RaiseCanExecuteChanged();
        }

        /// <summary>
        /// For each property, this publishes the reference value when all text boxes agree, or null
        /// when they differ. For example, sizes 10, 10 and 12 publish null, while 10 and 10 publish
        /// 10. Font family is wrapped in FontFamilyArg before publishing.
        /// </summary>
        private void SetNewSettingsFromExsistingMarkers(List<ITextBoxSettings> list, ITextBoxSettings settings)
        {
               PublishNewSettingsValue(list.All(x=>x.FontSize==settings.FontSize)? settings.FontSize:(decimal?)null);

               PublishNewSettingsValue(list.All(x=>x.FontWidth==settings.FontWidth)? settings.FontWidth:(FontWidth?)null);
                PublishNewSettingsValue(list.All(x=>x.Spacing==settings.Spacing)? settings.Spacing:(Spacing?)null);
                PublishNewSettingsValue(list.All(x=>x.FontFamily==settings.FontFamily)? new FontFamilyArg(settings.FontFamily):(FontFamilyArg?)null);
                PublishNewSettingsValue(list.All(x=>x.Bold==settings.Bold)? settings.Bold   :(Bold?)null);
                PublishNewSettingsValue(list.All(x=>x.Italic==settings.Italic)? settings.Italic:(Italic?)null);
                PublishNewSettingsValue(list.All(x=>x.Underline==settings.Underline)? settings.Underline :(Underline?)null);
        }

        /// <summary>
        /// Focusing a grid component blanks the displayed values and re-evaluates the six
        /// focus-sensitive commands, which IsFocusNotGridComponent now disables.
        /// </summary>
        protected override void FocusedGridComponent(IGridComponentViewModel component)
        {
            ClearSettings();
            LineByLineRaiseCanExecuteChanged();
        }

        /// <summary>
        /// Publishes null for six values. Spacing is not among them, so its last published value
        /// stays.
        /// </summary>
        private void ClearSettings()
        {
            PublishNewSettingsValue((FontFamilyArg?)null);
            PublishNewSettingsValue((decimal?)null);
            PublishNewSettingsValue((FontWidth?)null);
            PublishNewSettingsValue((Bold?)null);
            PublishNewSettingsValue((Italic?)null);
            PublishNewSettingsValue((Underline?)null);
        }

        /// <summary>
        /// Settings that are not ITextBoxSettings return early, with nothing published or
        /// refreshed. Otherwise this shows that text box's own values, but not spacing. The
        /// explicit nullable type arguments match the nullable types published by ClearSettings and
        /// SetNewSettingsFromExsistingMarkers.
        /// </summary>
        protected override void FocusedTextBox(ITextBoxComponentViewModel component)
        {
            if (!(component.Settings is ITextBoxSettings settings)) return;

                PublishNewSettingsValue<FontFamilyArg?>(new FontFamilyArg(settings.FontFamily));
                PublishNewSettingsValue<decimal?>(settings.FontSize);
                PublishNewSettingsValue<FontWidth?>(settings.FontWidth);
                PublishNewSettingsValue<Bold?>(settings.Bold);
                PublishNewSettingsValue<Italic?>(settings.Italic);
                PublishNewSettingsValue<Underline?>(settings.Underline);
                LineByLineRaiseCanExecuteChanged();
        }
        #endregion
    }
}
