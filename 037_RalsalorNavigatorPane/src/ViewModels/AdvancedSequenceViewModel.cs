/*
 * Backs a modal dialog that builds sequence columns for a marker and hands them to the navigator
 * as an undoable command. Init reads the navigator's first selected marker controller, turns each
 * editable grid component into a starting column, copies image components into the selector view
 * model, then rebuilds preview marker controllers on a background task. Columns are edited through
 * NewSequenceParts: Add or Edit loads parts, each change revalidates them and regenerates the text
 * preview, and Save writes the parts back and regenerates the shared Rows table. Delete removes a
 * column from the cells and from every row, and AddSequenceToNavigator publishes the command and
 * closes the dialog. Init must run before the commands, which use the navigator and selector view
 * model it sets.
 */
using Norbeza.Core.Components;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.Business.Command;
using Ralsalor.Business.Events;
using Ralsalor.Core;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Events;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Models;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Core.Views;
using Ralsalor.Core.Wrappers;
using Ralsalor.NavigatorPane.Command;
using Ralsalor.NavigatorPane.Events;
using Ralsalor.NavigatorPane.Factories;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using IComponentDataSourceSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentDataSourceSettings;
using IComponentVariableDataSource = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentVariableDataSource;
using IDoubleSideFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IDoubleSideFrameSettings;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;
using IImageSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IImageSettings;

namespace Ralsalor.NavigatorPane.ViewModels
{
    /// <summary>
    /// Keeps two structures in step: SequenceSelectorMarkerViewModel.SequenceTargetCells lists the
    /// columns, and values in each DataRow's Data are placed by the column's index in that list, so
    /// add, edit and delete all touch both.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1506:Avoid excessive class coupling", Justification = "<Pending>")]
    public class AdvancedSequenceViewModel : BindableBase,
        IAdvancedSequenceViewModel
    {
        /// <summary>
        /// Guards _ignoreNewSequenceUpdates and the part list while commands rebuild them; Monitor
        /// locks are reentrant, so UpdatePreview reached through a collection change inside one of
        /// these blocks re-enters on the same thread and sees the flag.
        /// </summary>
        private readonly object _mutex = new object();
        private readonly IEventAggregator _eventAggregator;
        private readonly ISequenceGeneratorService _sequenceGeneratorService;
        private readonly Func<IAddAdvancedSequenceCommand> _createAddAdvancedSequenceCommand;
        private readonly ISequenceMarkerControllerFactory _sequenceMarkerControllerFactory;
        private readonly INavigatorManagementService _navigatorManagementService;
        private readonly ITaskFactoryWrapper _taskFactoryWrapper;

        /// <summary>
        /// Column being changed after Add or Edit, or null when none is; Save writes
        /// NewSequenceParts into it and then resets it, and CanDrag reports whether it is set.
        /// </summary>
        private ISequenceFormat _editedSequenceFormat;
        private INavigatorViewModelCore _navigatorViewModel;
        
        /// <summary>
        /// Side passed to every coordinate update; it is stored even when no preview controllers
        /// exist, so the next refresh applies it.
        /// </summary>
        private int _side = MarkerArea.Front;

        /// <summary>
        /// Set while a command clears or reloads NewSequenceParts, so the preview refresh triggered
        /// by the collection change is skipped until the command calls UpdatePreview once at the
        /// end.
        /// </summary>
        private bool _ignoreNewSequenceUpdates;

        /// <summary>
        /// Result of the last validation: true only when every part in NewSequenceParts reports
        /// IsValid, which also holds for an empty list.
        /// </summary>
        private bool _isValidNewSequence;

        private ISequenceSelectorMarkerViewModel _sequenceSelectorMarkerViewModel;
        private string _busyContent;
        private bool _isBusy;
        private bool _isDoubleHeader = false;
        private readonly StructDelegateCommand<int> _sideChangedCommand;
        private readonly DelegateCommand<ISequencePartViewModel> _removeExpressionElement;
        private readonly ObservableCollection<ISequencePart> _availableParts;
        private readonly ObservableRangeCollection<ISequencePart> _newSequenceParts;
        private readonly ObservableRangeCollection<IBaselineAlignmentText> _newTextPreview;
        /// <summary>
        /// Generated table; each DataRow's Data list is indexed by column position in
        /// SequenceTargetCells.
        /// </summary>
        private readonly IList<DataRow> _rows;
        private readonly DelegateCommand _saveColumn;
        private readonly DelegateCommand<ISequenceFormat> _editColumnCommand;
        private readonly DelegateCommand<ISequenceFormat> _deleteColumnCommand;
        private readonly DelegateCommand _addSequenceToNavigator;
        /// <summary>
        /// Preview controllers from the latest completed refresh; the first one is the reference
        /// for column coordinates.
        /// </summary>
        private readonly RapidRangeObservableCollection<IMarkerController> _markerControllers;
        private IDocumentSettingsViewModel _documentSettings;
        private int _printerId;
        private decimal _autoSize;
        private bool _isReadOnly = true;
        private readonly DelegateCommand _addColumnCommand;
        /// <summary>
        /// Fixed per instance; identifies this dialog when the close event is published.
        /// </summary>
        private readonly Guid _id = Guid.NewGuid();

        public AdvancedSequenceViewModel(            
            IEventAggregator eventAggregator,
            ISequenceGeneratorService sequenceGeneratorService,
            Func<IAddAdvancedSequenceCommand> createAddAdvancedSequenceCommand,
            ISequenceMarkerControllerFactory sequenceMarkerControllerFactory,
            INavigatorManagementService navigatorManagementService,
            ITaskFactoryWrapper taskFactoryWrapper)
        {
            _eventAggregator = eventAggregator;
            _sequenceGeneratorService = sequenceGeneratorService;
            _createAddAdvancedSequenceCommand = createAddAdvancedSequenceCommand;
            _sequenceMarkerControllerFactory = sequenceMarkerControllerFactory;
            _navigatorManagementService = navigatorManagementService;
            _taskFactoryWrapper = taskFactoryWrapper;

            // Palette of parts the user can pick from: four numbered sequence kinds passing 1 to
            // 4, and a free text part passing -1 and true in the same positions.
            _availableParts = new ObservableCollection<ISequencePart>()
            {
                new SequencePartViewModel(Properties.Resources.DecSequenceColumnHeading, 1, false, eventAggregator, SequenceType.Dec, ph.ko, BaselineAlignment.SuperOrSub),
                new SequencePartViewModel(Properties.Resources.HexSequenceColumnHeading, 2, false,  eventAggregator, SequenceType.Hex, pl.a(), BaselineAlignment.SuperOrSub),
                new SequencePartViewModel(Properties.Resources.LowerSequenceColumnHeading, 3, false, eventAggregator, SequenceType.Low, ue.f(), BaselineAlignment.SuperOrSub),
                new SequencePartViewModel(Properties.Resources.UpperSequenceColumnHeading, 4, false, eventAggregator, SequenceType.Up, uk.y(), BaselineAlignment.SuperOrSub),
                new SequencePartViewModel(Properties.Resources.TextColumnHeading, -1, true, eventAggregator, SequenceType.Text, String.Empty, BaselineAlignment.SuperOrSub)
            };
            _markerControllers = new RapidRangeObservableCollection<IMarkerController>();
            _rows = new List<DataRow>();

            _newSequenceParts = new ObservableRangeCollection<ISequencePart>();
            // Any add, remove or clear of the edited parts revalidates them, which refreshes the
            // preview and the Save command state.
            _newSequenceParts.CollectionChanged += _newSequenceParts_CollectionChanged;
            _addSequenceToNavigator = new DelegateCommand(AddSequenceToNavigatorExecute, AddSequenceToNavigatorCanExecute);
            _saveColumn = new DelegateCommand(SaveColumnExecute, SaveColumnCanExecute);
            _editColumnCommand = new DelegateCommand<ISequenceFormat>(EditColumnExecute);
            _addColumnCommand = new DelegateCommand(AddColumnExecute);
            _deleteColumnCommand = new DelegateCommand<ISequenceFormat>(DeleteColumnExecute);
            _sideChangedCommand = new StructDelegateCommand<int>(SideChanged, _ => true);
            _newTextPreview = new ObservableRangeCollection<IBaselineAlignmentText>();
            _removeExpressionElement = new DelegateCommand<ISequencePartViewModel>(RemoveExpressionElement_Executed);

            // The null-conditional skips a subscription when the aggregator returns no event; the
            // handlers drive the busy overlay and refresh preview or validation when a part
            // reports a change.
            _eventAggregator.GetEvent<LockDialogEvent>()?
                .Subscribe(RequestLockUserInterface);

            _eventAggregator.GetEvent<AdvancedEditorSequenceUpdatedEvent>()?
                .Subscribe(AdvancedEditorSequenceUpdatedHandle);

            _eventAggregator.GetEvent<AdvancedEditorSequencePartValidatedEvent>()?
                .Subscribe(
                AdvancedEditorSequencePartValidatedlHandle
                );
        }        
        public StructDelegateCommand<int> SideChangedCommand => _sideChangedCommand;        

        /// <summary>
        /// Null is ignored and leaves the stored side unchanged.
        /// </summary>
        private void SideChanged(int? e)
        {
            if (e == null)
            {
                return;
            }

            _side = e.Value;

            // Changing the side repositions the columns using the first preview controller, so
            // this needs the controllers from a completed refresh. Without them the stored side
            // is applied by the next refresh.
            if (MarkerControllers.Count == 0)
            {
                return;
            }

            _navigatorManagementService.UpdateSequenceColumnsCoordinates(_navigatorViewModel.PrinterId,
                MarkerControllers[0],
                SequenceSelectorMarkerViewModel,
                _side,
                AutoSize);
        }

        private void _newSequenceParts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ValidateSequence();
        }

        private void ValidateSequence()
        {
            // All returns true for an empty list, so an empty sequence counts as valid here;
            // SaveColumnCanExecute adds the non-empty check.
            _isValidNewSequence = _newSequenceParts.All(x => x.IsValid);
            UpdatePreview();
            _saveColumn.RaiseCanExecuteChanged();
        }


        private bool AddSequenceToNavigatorCanExecute()
        {
            // Enabled only when a column exists and at least one row was generated; a null
            // selector view model or cell list makes the lifted comparison false.
            return SequenceSelectorMarkerViewModel?.SequenceTargetCells?.Count > 0 && Rows.Count > 0;
        }


        private void AddSequenceToNavigatorExecute()
        {
            // The command gets the navigator and the live Rows list and runs through the undo/redo
            // event; the dialog is then closed with a true result keyed by Id.
            lock (_mutex)
            {
                IAddAdvancedSequenceCommand addAdvancedSequenceCommand = _createAddAdvancedSequenceCommand();
                addAdvancedSequenceCommand.SetCommandParameters(_navigatorViewModel, Rows);
                _eventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(addAdvancedSequenceCommand);

                _eventAggregator.GetEvent<CloseModalDialogEvent>()
                  .Publish(new ModalDialogInfo(Id, result: true));
            }
        }


        /// <summary>
        /// Mirrors the lock request onto the busy overlay; the setters below raise change
        /// notifications only when the value differs.
        /// </summary>
        private void RequestLockUserInterface(LockGuiArgs e)
        {
            IsBusy = e.Lock;
            BusyContent = e.Message;
        }



        public string BusyContent
        {
            get => _busyContent;
            set
            {
                if (value == _busyContent)
                {
                    return;
                }

                _busyContent = value;
                RaisePropertyChanged();
            }
        }

        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                if (value == _isBusy)
                {
                    return;
                }

                _isBusy = value;
                RaisePropertyChanged();
            }
        }

        public ISequenceSelectorMarkerViewModel SequenceSelectorMarkerViewModel
        {
            get => _sequenceSelectorMarkerViewModel;
            set
            {
                if (Equals(value, _sequenceSelectorMarkerViewModel))
                {
                    return;
                }

                _sequenceSelectorMarkerViewModel = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Printer, size and document settings are taken first, so they are set even when no marker
        /// is selected and the method returns without building columns or preview controllers.
        /// </summary>
        public void Init(INavigatorViewModelCore navigatorViewModel)
        {
            _navigatorViewModel = navigatorViewModel;

            PrinterId = _navigatorViewModel.PrinterId;
            AutoSize = _navigatorViewModel.AutoSize;
            DocumentSettings = _navigatorViewModel.DocumentSettings;

            if (_navigatorViewModel.SelectedMarkerControllers.Count == 0)
            {
                return;
            }

            IMarkerController currentMarkerController = _navigatorViewModel.SelectedMarkerControllers[0];
            // A double-side frame setting on any component of the first selected marker switches
            // the header layout; Init only ever sets the flag to true.
            if (currentMarkerController.ViewModel.GetComponentsSettings().OfType<IDoubleSideFrameSettings>().Any())
            {
                IsDoubleHeader = true;
            }

            // In order to draw an "empty" sequence space, we need a printable area dimension as well as
            // a width of the sequence space.
            int sequenceWidth = (int)((decimal)(_navigatorViewModel.DocumentMedia.MediaDimension.MediaHeight) / 10m * 12m);

            // The width is MediaHeight divided by 10 and multiplied by 12 in decimal before
            // truncating: a height of 505 gives 606, where integer division would give 600.
            SequenceSelectorMarkerViewModel = _navigatorManagementService.CreateSequenceSelectorMarkerViewModel(PrinterId, currentMarkerController.ViewModel, sequenceWidth);

            // Check components        
            int row = 1;
            // Each editable grid component becomes one starting column numbered from 1 in the
            // order ComponentsViewModel yields them.
            foreach (IEditableGridComponentViewModel editableGridComponentViewModel in currentMarkerController.ViewModel.ComponentsViewModel.OfType<IEditableGridComponentViewModel>())
            {
                var sequenceFormat = CreateSequenceFormatFromGridComponent(editableGridComponentViewModel, row);

                // Settings that are not grid settings give print area 0.
                int printArea = (editableGridComponentViewModel.Settings as IGridComponentSettings)?.Area ?? 0;
                var isBarcode = editableGridComponentViewModel is IBarcodeViewModel;

                // Text is assumed unless the settings carry a variable data source; settings that
                // are not data source settings, or have no source, count as text.
                var hasText = !((editableGridComponentViewModel.Settings as IComponentDataSourceSettings)?.DataSource is IComponentVariableDataSource);

                AppendSequence(sequenceFormat, isBarcode, hasText, printArea);
                row++;
            }

            // Simple Rendereable Images
            foreach (IImageComponentViewModel imageComponentViewModel in currentMarkerController.ViewModel.ComponentsViewModel.OfType<IImageComponentViewModel>())
            {
                // Only images with image settings are copied, as standalone view models holding
                // their image data, canvas bounds and placement, so the selector can draw them
                // apart from the marker's components.
                if (imageComponentViewModel.Settings is IImageSettings imgSettings)
                {
                    SequenceSelectorMarkerViewModel.ImageComponentViewModels.Add(
                        new SimpleImageComponentViewModel(
                            imageComponentViewModel.ImageData,
                            new CanvasElementDimensions(
                                imageComponentViewModel.Left,
                                imageComponentViewModel.Top,
                                imageComponentViewModel.Width,
                                imageComponentViewModel.Height
                            ),
                            imgSettings.Row,
                            imgSettings.Col,
                            imgSettings.Area,
                            imgSettings.Orientation));
                }
            }

            // Runs after all starting columns are appended so the preview controllers are built
            // from the filled Rows.
            RefreshMarkerControllers();
        }

        public bool IsDoubleHeader
        {
            get => _isDoubleHeader;
            set
            {
                if (value == _isDoubleHeader)
                {
                    return;
                }

                _isDoubleHeader = value;
                RaisePropertyChanged(uh.b());
            }
        }

        private ISequenceFormat CreateSequenceFormatFromGridComponent(IEditableGridComponentViewModel editableGridComponentViewModel, int rowNumber)
        {
            var simpleElements = new List<ISequencePart>();

            // Each column from a component gets the localized marker-line label plus its row
            // number, such as the label followed by 2 for the second component.
            string newColumnName = string.Format(CultureInfo.CurrentCulture, "{0} {1}",
                Properties.Resources.MarkerLine, rowNumber);

            // A component without a model still yields a column, holding a single text part with
            // null text.
            if (editableGridComponentViewModel.Model == null)
            {
                simpleElements.Add(CreateTextSequencePart(null, BaselineAlignment.SuperOrSub));
                return new SequenceFormat(newColumnName, simpleElements);
            }

            if (editableGridComponentViewModel.IsFocused)
            {
                // Cursor in editable grid component, isolate the part at the cursor, which will be defined as a new sequence addition.

                // This is a weird GUI-Model correlation relation, but peek at the UI CaretIndex, which should be synchronized to the model
                // Norbeza.Core.Components.Models.Ralsalor.EditableGridComponentModel.CreateDefaultCaretText through whatever means in the EditableGridComponentViewModel constructor
                Ralsalor.Core.ViewModels.MarkerComponents.Selection selection = editableGridComponentViewModel.Selection;
                // int.MaxValue in Start or Length marks an absent selection: the caret index is
                // used as the start and the length becomes 0.
                int caretIndex = selection.Start == int.MaxValue ? editableGridComponentViewModel.CaretIndex : selection.Start;
                int length = selection.Length == int.MaxValue ? 0 : selection.Length;


                // Asks the model for the runs covering the range from the caret over the selection
                // length; more than one run means the cut spans runs, which is rejected.
                IList<ITextBoxRunViewModel> textBoxRunViewModels = editableGridComponentViewModel.Model.GetInlineContentFor(caretIndex, length);
                if (textBoxRunViewModels.Count > 1)
                {
                    // The first condition of the filter ensures that we only have 1 result. If this fails, there is a flaw in the filter logic, or the model, or the view not being in sync when they should be in ASV.
                    throw new NotSupportedException(AppResources.ErrorTextFillAcrossMultipleRuns);
                }

                ITextBoxRunViewModel currentTextRun = textBoxRunViewModels.First();

                // Runs are copied in order as text parts with their alignment; only the run at the
                // cursor is split and loses the selected text.
                foreach (ITextBoxRunViewModel textBoxRunViewModel in editableGridComponentViewModel.Model.InlineContent)
                {
                    if (textBoxRunViewModel == currentTextRun)
                    {
                        // CaretOffset is where the run starts in the whole text, so the difference
                        // is the cut inside the run: a run starting at 4 with text abcdef, caret 6
                        // and length 2 gives cut 2, a head part ab and a tail part ef.
                        int textCutIndex = caretIndex - currentTextRun.CaretOffset;

                        simpleElements.Add(CreateTextSequencePart(currentTextRun.TextValue.Substring(0, textCutIndex), currentTextRun.BaselineAlignment));

                        // The tail is added only when text remains after the selection; with the
                        // caret at the run's end and no selection only the head is kept.
                        if (textCutIndex + length < currentTextRun.TextValue.Length)
                        {
                            simpleElements.Add(CreateTextSequencePart(currentTextRun.TextValue.Substring(textCutIndex + length), currentTextRun.BaselineAlignment));
                        }
                    }
                    else
                    {
                        simpleElements.Add(CreateTextSequencePart(textBoxRunViewModel.TextValue, textBoxRunViewModel.BaselineAlignment));
                    }
                }
            }
            else
            {
                // Whole grid component
                simpleElements.AddRange(editableGridComponentViewModel.Model.InlineContent.Select(textGridElementViewModel => CreateTextSequencePart(textGridElementViewModel.TextValue, textGridElementViewModel.BaselineAlignment)));
            }

            return new SequenceFormat(newColumnName, simpleElements);
        }

        private SequencePartViewModel CreateTextSequencePart(string initialText, BaselineAlignment baselineAlignment)
        {
            // Text parts reuse the palette's text heading and -1 position, taking the given
            // alignment and the component's text as the starting value.
            return new SequencePartViewModel(Properties.Resources.TextColumnHeading, -1, true, _eventAggregator, SequenceType.Text, string.Empty, baselineAlignment) { Text = initialText };
        }

        private void DeleteColumnExecute(ISequenceFormat expressionViewModel)
        {
            // Columns are matched by reference to the format object passed from the view.
            var columnToDelete = SequenceSelectorMarkerViewModel.SequenceTargetCells.FirstOrDefault(x => x.SequenceFormat == expressionViewModel);

            var sequenceTargetCellLeft = new List<ISequenceColumnViewModel>(SequenceSelectorMarkerViewModel.SequenceTargetCells);
            var index = SequenceSelectorMarkerViewModel.SequenceTargetCells.IndexOf(columnToDelete);

            // An unknown format gives index -1 and changes no data, though the notifications and
            // refresh below still run.
            if (index >= 0)
            {
                // sequence columns collection
                sequenceTargetCellLeft.RemoveAt(index);
                SequenceSelectorMarkerViewModel.SequenceTargetCells.Clear();
                SequenceSelectorMarkerViewModel.SequenceTargetCells.AddRange(sequenceTargetCellLeft);

                // array of data
                foreach (DataRow dataRow in Rows)
                {
                    // Removing the same index from every row keeps the remaining values aligned
                    // with the shortened column list.
                    dataRow.Data.RemoveAt(index);
                }

                // Rows that only the deleted column reached are then trimmed.
                DrawPreviewMarkers();
            }

            _addSequenceToNavigator.RaiseCanExecuteChanged();
            NotifyOfProperty();
            RefreshMarkerControllers();
        }

        /// <summary>
        /// Removes the rows beyond the length of the longest sequence column
        /// </summary>
        private void DrawPreviewMarkers()
        {
            // Rows kept equal the longest column's preview length generated with 0 as second
            // argument; with no columns left it is 0 and every row goes. Example: 8 rows and a
            // longest column of 5 remove index 5 three times, and a negative difference removes
            // nothing.
            int maxRowsCount = SequenceSelectorMarkerViewModel.SequenceTargetCells.Count == 0 ? 0 : SequenceSelectorMarkerViewModel.SequenceTargetCells.Select(x => x).Max(CalculateMaximumExportedRowCount);   // 0 means empty there is nothing to show
            int rowsNumDiff = Rows.Count - maxRowsCount;

            for (int i = 0; i < rowsNumDiff; i++)
            {
                Rows.RemoveAt(maxRowsCount);
            }
        }

        private int CalculateMaximumExportedRowCount(ISequenceColumnViewModel sequenceColumn)
        {
            return _sequenceGeneratorService.GeneratePreviewFor(sequenceColumn.SequenceFormat.Format, 0).Count();
        }

        private void AddColumnExecute()
        {
            lock (_mutex)
            {
                // The flag stops the preview refresh that Clear triggers; the new format is not in
                // SequenceTargetCells yet, so Save later appends it as a column.
                _ignoreNewSequenceUpdates = true;
                var sequenceFormat = new SequenceFormat(Properties.Resources.NewColumnDefaultName, new List<ISequencePart>());
                NewSequenceParts.Clear();
                _editedSequenceFormat = sequenceFormat;
                _ignoreNewSequenceUpdates = false;
            }

            // Called outside the lock once the flag is cleared, so the preview reflects the
            // emptied list.
            UpdatePreview();
            NotifyOfProperty();
        }

        private void EditColumnExecute(ISequenceFormat e)
        {
            lock (_mutex)
            {
                _ignoreNewSequenceUpdates = true;
                NewSequenceParts.Clear();
                // Loads the column's own part objects, not copies, into the editor.
                foreach (ISequencePart item in e.Format)
                {
                    NewSequenceParts.Add(item);
                }

                _editedSequenceFormat = e;
                _ignoreNewSequenceUpdates = false;
            }

            UpdatePreview();
            NotifyOfProperty();
        }

        private bool SaveColumnCanExecute()
        {
            // Requires at least one part as well as the last validation result.
            return NewSequenceParts.Any() && _isValidNewSequence;
        }

        private void SaveColumnExecute()
        {
            lock (_mutex)
            {
                // The flag keeps ClearInputParts at the end from refreshing the preview while the
                // rows are rebuilt.
                _ignoreNewSequenceUpdates = true;

                if (_editedSequenceFormat != null)
                {
                    // The format is refilled in place so the column holding this object sees the
                    // new parts; copying items into it means clearing NewSequenceParts afterwards
                    // leaves it intact.
                    _editedSequenceFormat.Format.Clear();
                    foreach (ISequencePart item in NewSequenceParts)
                    {
                        _editedSequenceFormat.Format.Add(item);
                    }

                    var alreadyExistentColumn = SequenceSelectorMarkerViewModel.SequenceTargetCells.FirstOrDefault(x => x.SequenceFormat == _editedSequenceFormat);
                    // A format from AddColumnExecute is not yet a column, so it is named after the
                    // next column number and appended with default flags.
                    if (alreadyExistentColumn == null)
                    {
                        _editedSequenceFormat.Name = string.Format(CultureInfo.CurrentCulture, "{0} {1}", Properties.Resources.MarkerLine, SequenceSelectorMarkerViewModel.SequenceTargetCells.Count + 1);
                        AppendSequence(_editedSequenceFormat, isBarcode: false, hasText: true, printArea: 0);
                    }
                    else
                    {
                        var editedColumnIndex = SequenceSelectorMarkerViewModel.SequenceTargetCells.IndexOf(alreadyExistentColumn);
                        // An existing column is regenerated in place: rows past the longest column
                        // are trimmed, missing rows are added, and each generated value overwrites
                        // the cell at the column's index.
                        DrawPreviewMarkers();

                        IList<IBaselineAlignmentText> sequenceMetadata = _sequenceGeneratorService.GeneratePreviewFor(_editedSequenceFormat.Format, Rows.Count).ToList();
                        SetRowsWIfNeeded(Rows.Count, sequenceMetadata.Count);
                        for (int i = 0; i < sequenceMetadata.Count; i++)
                        {
                            Rows[i].Data[editedColumnIndex] = new TextWithMetadata(sequenceMetadata[i].JoinedText, sequenceMetadata[i].Metadata);
                        }
                    }

                    _editedSequenceFormat = null;
                }
                else
                {
                    // Without a prior Add or Edit, a column is built from a copy of the parts, and
                    // the copy survives ClearInputParts.
                    var sequenceFormat = new SequenceFormat($"{Properties.Resources.MarkerLine} {SequenceSelectorMarkerViewModel.SequenceTargetCells.Count + 1}", NewSequenceParts.ToList());
                    AppendSequence(sequenceFormat, isBarcode: false, hasText: true, printArea: 0);
                }

                ClearInputParts();
                _ignoreNewSequenceUpdates = false;
            }

            UpdatePreview();

            // The column set may have changed, so the Add command's state, CanDrag and the preview
            // controllers are all refreshed.
            _addSequenceToNavigator.RaiseCanExecuteChanged();
            NotifyOfProperty();
            RefreshMarkerControllers();
        }

        private void NotifyOfProperty()
        {
            RaisePropertyChanged("CanDrag");
        }

        /// <summary>
        /// Generates the given sequence for the rows and appends it as a new column
        /// </summary>
        private void AppendSequence(ISequenceFormat sequenceFormat, bool isBarcode, bool hasText, int printArea)
        {
            // Example: with 3 rows and a generated sequence of 5 values, SetRowsWIfNeeded adds
            // rows 3 and 4 holding the older columns' values, then the loop appends one of the 5
            // values to each row. The column cell is added last so the helper sees only the older
            // columns.
            int existingRowsCount = Rows.Count;
            int rowsCount = existingRowsCount;
            IList<IBaselineAlignmentText> sequenceMetadata = _sequenceGeneratorService.GeneratePreviewFor(sequenceFormat.Format, rowsCount).ToList();

            SetRowsWIfNeeded(existingRowsCount, sequenceMetadata.Count);

            for (int i = 0; i < sequenceMetadata.Count; i++)
            {
                // Format of rows - list of groups of raw (e.g. column! named as rows as this way we are able to evenly distribute sequence divided to few rows)                
                Rows[i].Data.Add(new TextWithMetadata(sequenceMetadata[i].JoinedText, sequenceMetadata[i].Metadata));
            }

            SequenceSelectorMarkerViewModel.SequenceTargetCells.Add(new SequenceColumnViewModel(sequenceFormat, isBarcode, hasText, printArea));
        }

        // Creates rows if needed as the counter is not enough
        private void SetRowsWIfNeeded(int existingRowsCount, int rowsCount)
        {
            // Nothing is created when the current rows already cover the requested count.
            if (existingRowsCount >= rowsCount)
            {
                return;
            }

            // 1. Get sequences divided to rows separately
            var sequencesToAdd = SequenceSelectorMarkerViewModel.SequenceTargetCells.Select(e => _sequenceGeneratorService.GeneratePreviewFor(e.SequenceFormat.Format, rowsCount).ToList().Select(el => new TextWithMetadata(el.JoinedText, el.Metadata)).ToList()).ToList();
            // Each new row takes, from every existing column's preview generated for the larger
            // count, the value at that row's index.
            for (int i = existingRowsCount; i < rowsCount; i++)
            {
                // 2. Extract each of them as horizontal array
                TextWithMetadata[] clmn = sequencesToAdd.Select(x => x[i]).ToArray();
                // 3. Create empty row
                Rows.Add(new DataRow(clmn));
            }
        }

        private void ClearInputParts()
        {
            NewSequenceParts.Clear();
        }

        private void RefreshMarkerControllers()
        {
            IList<IMarkerController> markerControllers = null;

            // The captured local carries the controllers from the first delegate to the second;
            // the third argument is the overlay message shown while the dialog is locked.
            _taskFactoryWrapper.StartNewTaskWithLockedDialogAndContinueInDialogThread(
                () => markerControllers = CreateMarkerControllers(),
                () => UpdateCoordinates(markerControllers),
                Properties.Resources.LoadingOverlayMessage);
        }

        private IList<IMarkerController> CreateMarkerControllers()
        {
            string printerTemplate = _navigatorViewModel.DocumentTemplateContent;
            // Controllers are built from the first selected marker, the document template and
            // media, and the current Rows; Init returns before refreshing when no marker is
            // selected.
            IList<IMarkerController> result = _sequenceMarkerControllerFactory.CreateFor(this, _navigatorViewModel.SelectedMarkerControllers[0], printerTemplate, _navigatorViewModel.DocumentMedia, Rows, 0);

            return result;
        }

        private void UpdateCoordinates(IList<IMarkerController> markerControllers)
        {
            // The collection is replaced before the coordinate update because that update reads
            // its first controller.
            MarkerControllers.Clear();
            MarkerControllers.AddRange(markerControllers);

            _navigatorManagementService.UpdateSequenceColumnsCoordinates(_navigatorViewModel.PrinterId,
                _markerControllers[0],
                SequenceSelectorMarkerViewModel,
                _side,
                AutoSize);
        }

        private void UpdatePreview()
        {
            lock (_mutex)
            {
                // Skipped while a command reloads the parts; that command calls this again after
                // clearing the flag.
                if (_ignoreNewSequenceUpdates)
                {
                    return;
                }

                // Cleared before the validity check so an invalid sequence shows no preview at
                // all.
                NewTextPreview.Clear();

                if (!_isValidNewSequence)
                {
                    return;
                }


                // The unsaved parts are generated with 0 as second argument, as in
                // DrawPreviewMarkers.
                IEnumerable<IBaselineAlignmentText> textWithMetadatas = _sequenceGeneratorService.GeneratePreviewFor(NewSequenceParts, 0);
                NewTextPreview.AddRange(textWithMetadatas);
            }
        }

        private void RemoveExpressionElement_Executed(ISequencePartViewModel argument)
        {
            // Removal raises CollectionChanged, which revalidates and refreshes the preview.
            NewSequenceParts.Remove(argument);
        }

        public DelegateCommand<ISequencePartViewModel> RemoveExpressionElement
        {
            get => _removeExpressionElement;
        }

        public ObservableCollection<ISequencePart> AvailableParts
        {
            get => _availableParts;
        }

        public ObservableRangeCollection<ISequencePart> NewSequenceParts
        {
            get => _newSequenceParts;
        }

        public ObservableRangeCollection<IBaselineAlignmentText> NewTextPreview
        {
            get => _newTextPreview;
        }

        public IList<DataRow> Rows
        {
            get => _rows;
        }

        public DelegateCommand SaveColumn
        {
            get => _saveColumn;
        }

        public DelegateCommand<ISequenceFormat> EditColumnCommand
        {
            get => _editColumnCommand;
        }

        public DelegateCommand<ISequenceFormat> DeleteColumnCommand
        {
            get => _deleteColumnCommand;
        }

        public DelegateCommand AddSequenceToNavigator
        {
            get => _addSequenceToNavigator;
        }

        public bool CanDrag
        {
            // True while a column is being added or edited; NotifyOfProperty raises its change by
            // name.
            get => _editedSequenceFormat != null;
        }

        public ObservableRangeCollection<IMarkerController> SelectedMarkerControllers
        {
            get => null;
        }

        public RapidRangeObservableCollection<IMarkerController> MarkerControllers
        {
            get => _markerControllers;
        }

        /// <summary>
        /// The default view of the preview markers, unfiltered.
        /// </summary>
        public System.Windows.Data.ListCollectionView MarkerControllersCollectionView =>
            (System.Windows.Data.ListCollectionView)System.Windows.Data.CollectionViewSource.GetDefaultView(MarkerControllers);

        public void MarkerLengthChanged()
        {
        }

        public IDocumentSettingsViewModel DocumentSettings
        {
            get => _documentSettings;
            private set => _documentSettings = value;
        }

        public int PrinterId
        {
            get => _printerId;
            private set => _printerId = value;
        }

        public int Scale
        {
            get => 100;
        }

        /// <summary>
        /// Copied from the navigator in Init and passed to every coordinate update.
        /// </summary>
        public decimal AutoSize
        {
            get => _autoSize;
            set => _autoSize = value;
        }

        public bool IsReadOnly
        {
            get => _isReadOnly;
            set => _isReadOnly = value;
        }

        public bool IsPreviewOnly
        {
            get => true;
        }

        public DelegateCommand AddColumnCommand => _addColumnCommand;

        /// <summary>
        /// Same value for the instance's lifetime; the close event uses it to address this dialog.
        /// </summary>
        public Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Refreshes only the preview; the stored validity stays as it was.
        /// </summary>
        private void AdvancedEditorSequenceUpdatedHandle(bool e)
        {
            UpdatePreview();
        }

        /// <summary>
        /// Recomputes validity, which also refreshes the preview and the Save command state.
        /// </summary>
        private void AdvancedEditorSequencePartValidatedlHandle(bool e)
        {
            ValidateSequence();
        }
    }
}
