/*
 * Drives two trackable commands, the fixed-text toggle and the template layout change, through the
 * undo/redo service. Each command is published on RunUndoRedoCommandEvent, checked for its effect,
 * then reversed with UndoCommand. Cell implements the grid cell interface, but only its settings,
 * text, fixed state and a refresh counter do real work. Its other members return defaults or throw
 * NotSupportedException, so any path that reaches them fails the test. Stand<T> answers the
 * navigator, marker controller and marker view model from member tables, and Cells rebuilds a
 * marker's cells from a serialized template. Each test builds its own container, so the tests
 * share no history.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Prism.Commands;
using Norbeza.Infrastructure.Serializers;
using Prism.Events;
using Ralsalor.Business.Command;
using Ralsalor.Business.Events;
using Ralsalor.Business.Installers;
using Ralsalor.Business.Service;
using Ralsalor.Core;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Events.Args;
using Ralsalor.Core.Factories;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Unity;
using Xunit;
using ComponentTextDataSource = Norbeza.Core.Components.Models.Ralsalor.Concrete.ComponentTextDataSource;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
using TextBoxSettings = Norbeza.Core.Components.Models.Ralsalor.Concrete.TextBoxSettings;

namespace Ralsalor.Tests.P015
{
    public class TrackableCommandsTests
    {
        /// <summary>
        /// A text cell as the "Fixed" toggle sees it; only its settings, text and fixed state are
        /// used.
        /// </summary>
        private sealed class Cell : IEditableGridComponentViewModel
        {
            public IComponentSettings Settings { get; set; }
            public ITextViewModel Model { get; set; }
            /// <summary>
            /// Set by the fixed-text command; the first test reads it after execute and again after
            /// undo.
            /// </summary>
            public bool IsFixed { get; set; }
            /// <summary>
            /// Counts calls to either Refresh overload; the first test expects a total of 2 after
            /// one execute and one undo.
            /// </summary>
            public int Refreshed { get; private set; }
            public void Refresh(bool updateRibbon) => Refreshed++;
            public void Refresh(bool updateRibbon, bool refreshParent) => Refreshed++;
            /// <summary>
            /// The accessors discard handlers, so this cell never raises change notifications.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }
            public bool CanUseFixedTextCommand => true;
            /// <summary>
            /// These members throw NotSupportedException, so a command path that calls them fails
            /// the test instead of passing silently.
            /// </summary>
            public void SyncInlineDataNoHistory(IList<ITextBoxRunViewModel> inlineContent, bool refreshMarker) => throw new NotSupportedException();
            public void SyncInlineDataNoHistory(IList<ITextBoxRunViewModel> inlineContent) => throw new NotSupportedException();
            public void RemoveInline(ITextBoxRunViewModel run) => throw new NotSupportedException();
            public void AddInlineOnPosition(int offset, BaselineAlignment baselineAlignment, string text) => throw new NotSupportedException();
            public void SetCursorToTextEnd() => throw new NotSupportedException();
            /// <summary>
            /// The cell's own commands are null; the tests reach the behaviour through the services
            /// instead.
            /// </summary>
            public DelegateCommand StartEdit => null;
            public DelegateCommand EndEdit => null;
            public DelegateCommand BreakLine => null;
            public DelegateCommand SelectAllText => null;
            public DelegateCommand ShowProperties => null;
            public DelegateCommand<bool?> SetFixedCommand => null;
            public bool NoReportHistory { get; set; }
            public int CaretIndex { get; set; }
            public Selection Selection { get; set; }
            public void ForceCaretIndexSetTo(int caretIndex) => CaretIndex = caretIndex;
            public double FontSize => 0;
            public int ContentStartOffset => 0;
            public void SyncInlineData(IList<ITextBoxRunViewModel> runsToSet) => throw new NotSupportedException();
            public void OnTextValueChanged(object sender, DocumentStructureChangedArgs e) => throw new NotSupportedException();
            public ObservableCollection<ITextBoxRunViewModel> ModelInlineContent => null;
            public bool IsFocused { get; set; }
            public bool IsHidden => false;
            public int RotateAngle { get; set; }
            public IList<IValidationInfo> ValidationInfos => null;
            public bool IsMetadataSupported => true;
            public int Left { get; set; }
            public int Top { get; set; }
            public int Width { get; set; }
            public int Height { get; set; }
            public int Depth { get; set; }
            public int EditLeft { get; set; }
            public int EditTop { get; set; }
            public int EditWidth { get; set; }
            public int EditHeight { get; set; }
            public void OnMediaChanged() { }
            public IMarkerViewModel MarkerViewModel { get; set; }
            public string ForegroundColor => null;
            public string DataTemplateName => null;
        }

        /// <summary>
        /// The navigator, marker controller and marker view model: their interfaces name WPF types,
        /// so they are answered from a table of members (a setter stores what the getter returns,
        /// a Func is called).
        /// </summary>
        private sealed class Stand<T> : RealProxy
        {
            /// <summary>
            /// Keyed by member name, without the get_ or set_ prefix for properties.
            /// </summary>
            private readonly Dictionary<string, object> _members;

            /// <summary>
            /// base(typeof(T)) makes the transparent proxy present T; RealProxy needs T to be an
            /// interface or a MarshalByRefObject type.
            /// </summary>
            public Stand(Dictionary<string, object> members) : base(typeof(T)) => _members = members;

            public T Object => (T)GetTransparentProxy();

            /// <summary>
            /// Every call on the transparent proxy arrives here as a message. Example: setting
            /// CustomTemplate = true stores true under "CustomTemplate", and a later
            /// get_CustomTemplate returns that stored true.
            /// </summary>
            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                var name = call.MethodName;
                if (name.StartsWith("set_"))
                    _members[name.Substring(4)] = call.Args[0];
                // Methods are looked up by their plain name and properties by the name after the
                // prefix; an unlisted member leaves value null, so null is returned.
                _members.TryGetValue(name.StartsWith("get_") ? name.Substring(4) : name, out var value);
                // A stored Func<object> is called on each access, so GetComponentsSettings reads
                // the current cells every time rather than a snapshot taken at setup.
                return new ReturnMessage(value is Func<object> member ? member() : value, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// Builds a text cell per settings of the template, with the stored text of its id (none).
        /// </summary>
        private sealed class Cells : IMarkerViewModelFactory
        {
            private readonly ISerializer _serializer;
            public Cells(ISerializer serializer) => _serializer = serializer;
            /// <summary>
            /// Clears the view model's cells, then adds one Cell per entry of the deserialized
            /// template, in template order. Every entry must be a TextBoxSettings, or Cast throws
            /// InvalidCastException during enumeration. The marker argument is not read.
            /// </summary>
            public void ApplyTemplate(IMarker marker, string markerTemplate, IMarkerViewModel markerViewModel)
            {
                markerViewModel.ComponentsViewModel.Clear();
                foreach (var settings in _serializer.Deserialize<List<IComponentSettings>>(markerTemplate).Cast<TextBoxSettings>())
                    markerViewModel.ComponentsViewModel.Add(new Cell { Settings = settings, Model = new TextViewModel(null) { Id = settings.Id } });
            }
            public IMarkerViewModel CreateFor(IMarker marker, string documentTemplate, IMedia media, IMarkerListWithSettings markerListWithSettings) => throw new NotSupportedException();
            public IComponentViewModel CreateComponentViewModelFor(IComponentSettings settings, IMarker marker, IMarkerViewModel markerViewModel, bool updateFrame) => throw new NotSupportedException();
        }

        /// <summary>
        /// BusinessInstaller joined with what the start and 022's module add (event aggregator,
        /// data-source service).
        /// </summary>
        private static IUnityContainer Container()
        {
            var container = new UnityContainer();
            container.AddExtension(new BusinessInstaller());
            // A singleton, so the test's publishers and the container-built subscribers share one
            // aggregator. Unity's default per-resolve registration would give each Resolve its own
            // aggregator, and published commands would reach no subscriber.
            container.RegisterSingleton<IEventAggregator, EventAggregator>();
            container.RegisterType<IComponentDataSourceService, ComponentDataSourceService>();
            return container;
        }

        [Fact]
        public void FixedToggle_RunsThroughUndoRedo_AndUndoDropsTheFixedText()
        {
            var container = Container();
            var undoRedo = container.Resolve<IUndoRedoService>();
            var dataSource = new ComponentTextDataSource();
            // The data source starts not fixed and without text; the cell holds "Cabinet 12".
            var cell = new Cell { Settings = new TextBoxSettings { DataSource = dataSource }, Model = new TextViewModel("Cabinet 12") };

            var command = container.Resolve<IFixedTextCommandService>().CreateSetFixedTextCommand(cell, true);
            // The command is published rather than executed directly, so it goes through the
            // undo/redo service and UndoCommand below can reverse it.
            container.Resolve<IEventAggregator>().GetEvent<RunUndoRedoCommandEvent>().Publish(command);
            // After execution the fixed flag is set on both the cell and its data source, and the
            // cell's text is copied into the data source.
            Assert.True(cell.IsFixed);
            Assert.True(dataSource.IsFixed);
            Assert.Equal("Cabinet 12", dataSource.Text);

            // Undo clears both flags and drops the copied text back to null.
            undoRedo.UndoCommand.Execute();
            Assert.False(cell.IsFixed);
            Assert.False(dataSource.IsFixed);
            Assert.Null(dataSource.Text);
            Assert.Equal(2, cell.Refreshed);
        }

        [PresentationCoreFact]
        public void LayoutChange_RunsThroughUndoRedo_KeepsTextsByCell_AndUndoRestoresTheLayout()
        {
            var container = Container();
            var undoRedo = container.Resolve<IUndoRedoService>();
            // These registrations must come before IChangeTemplateLayout is resolved below,
            // because Unity builds the command's dependencies at resolve time.
            container.RegisterSingleton<ISerializationMappings, SerializationMappings>();
            container.RegisterSingleton<ISerializer, Serializer>();
            container.RegisterType<IMarkerViewModelFactory, Cells>();
            // left keeps Col's default value, which the undo assertion reads as column 0.
            var left = new TextBoxSettings { Id = Guid.NewGuid() };
            var right = new TextBoxSettings { Id = Guid.NewGuid(), Col = 1 };
            var components = new ObservableCollection<IComponentViewModel>
            {
                new Cell { Settings = left, Model = new TextViewModel("Left") { Id = left.Id } },
                new Cell { Settings = right, Model = new TextViewModel("Right") { Id = right.Id } }
            };
            // The marker view model serves the live components collection, a CustomTemplate flag
            // that starts false, and GetComponentsSettings computed from the current cells.
            var marker = new Stand<IMarkerViewModel>(new Dictionary<string, object>
            {
                ["ComponentsViewModel"] = components, ["CustomTemplate"] = false,
                ["GetComponentsSettings"] = (Func<object>)(() => components.Select(e => e.Settings).ToList())
            }).Object;
            var controller = new Stand<IMarkerController>(new Dictionary<string, object> { ["ViewModel"] = marker }).Object;
            // The navigator's selected controllers lead the command to the single marker it
            // changes.
            var navigator = new Stand<INavigatorViewModelCore>(new Dictionary<string, object>
            {
                ["SelectedMarkerControllers"] = new ObservableRangeCollection<IMarkerController> { controller }
            }).Object;
            // A column inserted before the right cell.
            var layout = new List<IComponentSettings> { left, new TextBoxSettings { Id = Guid.NewGuid(), Col = 1 }, new TextBoxSettings { Id = right.Id, Col = 2 } };
            // Joins each cell's JoinedValue with "|", so an empty cell shows as an empty field.
            // Example: cells Left, empty and Right read "Left||Right".
            string Texts() => string.Join("|", components.Select(e => e.Model.JoinedValue));

            var command = container.Resolve<IChangeTemplateLayout>();
            // The target navigator and the new layout must be set before the command is published.
            command.SetParameters(navigator, layout);
            container.Resolve<IEventAggregator>().GetEvent<RunUndoRedoCommandEvent>().Publish(command);
            // The middle, newly inserted cell is empty, and the two existing cells keep their
            // texts by id.
            Assert.Equal("Left||Right", Texts());
            Assert.True(marker.CustomTemplate);

            // Undo restores two cells with their texts and columns 0 and 1, and clears
            // CustomTemplate.
            undoRedo.UndoCommand.Execute();
            Assert.Equal("Left|Right", Texts());
            Assert.Equal(new[] { 0, 1 }, components.Select(e => ((TextBoxSettings)e.Settings).Col));
            Assert.False(marker.CustomTemplate);
        }
    }
}
