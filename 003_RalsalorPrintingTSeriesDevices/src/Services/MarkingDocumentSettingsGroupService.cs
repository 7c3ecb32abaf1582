/*
 * Exposes four commands that change the document's marker separator, full cut, centerline and
 * underline settings, and keeps them in step with the navigator that holds the current document.
 * When a NavigatorViewModelCreatedEvent arrives, the navigator is stored, its current settings are
 * published as SettingsChangedEvent values, and the can-execute state of every command is
 * refreshed. Executing a command does not change settings directly; it publishes a
 * RunUndoRedoCommandEvent carrying a change object, so the change goes through undo/redo.
 * ReloadMode and the shared lock stop the publishing of loaded values from being turned back into
 * new change commands.
 */
using System.Linq;
using Prism.Events;
using Ralsalor.Business.Command;
using Ralsalor.Business.Events;
using Ralsalor.Core;
using Ralsalor.Core.Events;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;
using Ralsalor.Printing.TSeriesDevices.Commands;

namespace Ralsalor.Printing.TSeriesDevices.Services
{
   public class MarkingDocumentSettingsGroupService : IMarkingDocumentSettingsGroupService, IMarkerSettingsService
   {
      private readonly IEventAggregator _eventAggregator;
      private INavigatorViewModelCore _navigatorViewModelCore;
      /// <summary>
      /// Guards the navigator field and ReloadMode; every command execution and every navigator
      /// update takes it.
      /// </summary>
      private readonly object _locker;
      /// <summary>
      /// True only while PublishNewSettingsValue is publishing. Command executions that arrive
      /// during that time return without doing anything.
      /// </summary>
      private bool _reloadMode;
      private readonly StructDelegateCommand<Norbeza.Core.Components.Enums.MarkerSeparator> _changeMarkerSeparatorCommand;
      private readonly StructDelegateCommand<Norbeza.Core.Components.Enums.FullCut> _changeFullCutCommand;
      private readonly StructDelegateCommand<Core.MarkerComponents.Centerline> _changeCenterlineCommand;
      private readonly StructDelegateCommand<Core.MarkerComponents.Underline6And9> _changeUnderlineCommand;


      protected object Locker
      {
         get { return _locker; }
      }

      protected bool ReloadMode
      {
         get { return _reloadMode; }
         set { _reloadMode = value; }
      }

      public MarkingDocumentSettingsGroupService(IEventAggregator eventAggregator)
      {
         _eventAggregator = eventAggregator;
         _locker = new object();
         // If the aggregator returns no event, nothing is subscribed, and the commands stay
         // disabled because the navigator is never set.
         eventAggregator.GetEvent<NavigatorViewModelCreatedEvent>()?.Subscribe(OnNavigatorViewModelCreatedEvent);
         _changeMarkerSeparatorCommand = new StructDelegateCommand<Norbeza.Core.Components.Enums.MarkerSeparator>(ExecuteMarkerSeparatorCommand, CanExecuteMarkerSeparatorCommand);
         _changeFullCutCommand = new StructDelegateCommand<Norbeza.Core.Components.Enums.FullCut>(ExecuteFullCutCommand, CanExecuteFullCutCommand);
         _changeCenterlineCommand = new StructDelegateCommand<Core.MarkerComponents.Centerline>(ExecuteCenterlineCommand, CanExecuteCenterlineCommand);
         _changeUnderlineCommand = new StructDelegateCommand<Core.MarkerComponents.Underline6And9>(ExecuteUnderlineCommand, CanExecuteUnderlineCommand);
      }

      /// <summary>
      /// Each of the four can-execute checks only tests that a navigator has been received; the
      /// value passed in is never looked at.
      /// </summary>
      private bool CanExecuteUnderlineCommand(Core.MarkerComponents.Underline6And9? x)
      {
         return HasViewModel;
      }

      /// <summary>
      /// Does nothing for a null value or while loaded settings are being republished. Otherwise it
      /// publishes a ChangeUnderline built from the document settings and the view models of all
      /// current marker controllers.
      /// </summary>
      private void ExecuteUnderlineCommand(Core.MarkerComponents.Underline6And9? x)
      {
         lock (Locker)
         {
            if (!x.HasValue || ReloadMode)
            {
               return;
            }
            _eventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(new ChangeUnderline(_navigatorViewModelCore.DocumentSettings, _navigatorViewModelCore.MarkerControllers.Select(m => m.ViewModel), x.Value, this));
         }
      }

      private bool CanExecuteCenterlineCommand(Core.MarkerComponents.Centerline? x)
      {
         return HasViewModel;
      }

      /// <summary>
      /// Follows the same pattern as ExecuteUnderlineCommand, but publishes a ChangeCenterline
      /// change.
      /// </summary>
      private void ExecuteCenterlineCommand(Core.MarkerComponents.Centerline? x)
      {
         lock (Locker)
         {
            if (!x.HasValue || ReloadMode)
            {
               return;
            }
            _eventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(new ChangeCenterline(_navigatorViewModelCore.DocumentSettings, _navigatorViewModelCore.MarkerControllers.Select(m => m.ViewModel), x.Value, this));
         }
      }

      /// <summary>
      /// A null navigator is accepted: the field is cleared, nothing is published, and the commands
      /// are refreshed so they become disabled.
      /// </summary>
      private void OnNavigatorViewModelCreatedEvent(INavigatorViewModelCore navigatorViewModelCore)
      {
         // C# locks are reentrant, so a command that runs synchronously on this thread during
         // publishing gets past the lock, sees ReloadMode set, and returns.
         lock (Locker)
         {
            _navigatorViewModelCore = navigatorViewModelCore;
            if (_navigatorViewModelCore != null)
            {
               var documentSettings = navigatorViewModelCore.DocumentSettings;
               // Publishes the loaded values so that subscribers see the document's current state.
               // The bool CenterLine and UnderLine flags are first mapped to Enabled or Disabled.
               PublishNewSettingsValue<Norbeza.Core.Components.Enums.MarkerSeparator?>(documentSettings.HalfCutSettings);
               PublishNewSettingsValue<Norbeza.Core.Components.Enums.FullCut?>(documentSettings.FullCutSettings);
               PublishNewSettingsValue<Core.MarkerComponents.Centerline?>(documentSettings.CenterLine ? Core.MarkerComponents.Centerline.Enabled : Core.MarkerComponents.Centerline.Disabled);
               PublishNewSettingsValue<Core.MarkerComponents.Underline6And9?>(documentSettings.UnderLine ? Core.MarkerComponents.Underline6And9.Enabled : Core.MarkerComponents.Underline6And9.Disabled);
            }

            ChangeMarkerSeparator.RaiseCanExecuteChanged();
            ChangeFullCut.RaiseCanExecuteChanged();
            ChangeCenterline.RaiseCanExecuteChanged();
            ChangeUnderline.RaiseCanExecuteChanged();
         }
      }

      private bool CanExecuteFullCutCommand(Norbeza.Core.Components.Enums.FullCut? x)
      {
         return HasViewModel;
      }

      private bool HasViewModel
      {
         get { return _navigatorViewModelCore != null; }
      }

      /// <summary>
      /// Unlike the centerline and underline changes, the full cut and marker separator changes are
      /// built from the document settings alone, without the marker view models.
      /// </summary>
      private void ExecuteFullCutCommand(Norbeza.Core.Components.Enums.FullCut? x)
      {
         lock (Locker)
         {
            if (!x.HasValue || ReloadMode)
            {
               return;
            }
            _eventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(new ChangeFullCut(_navigatorViewModelCore.DocumentSettings, x.Value, this));
         }
      }

      private bool CanExecuteMarkerSeparatorCommand(Norbeza.Core.Components.Enums.MarkerSeparator? x)
      {
         return HasViewModel;
      }

      private void ExecuteMarkerSeparatorCommand(Norbeza.Core.Components.Enums.MarkerSeparator? x)
      {
         lock (Locker)
         {
            if (!x.HasValue || ReloadMode)
            {
               return;
            }
            _eventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(new ChangeMarkerSeparator(_navigatorViewModelCore.DocumentSettings, x.Value, this));
         }
      }

      public StructDelegateCommand<Norbeza.Core.Components.Enums.MarkerSeparator> ChangeMarkerSeparator => _changeMarkerSeparatorCommand;
      public StructDelegateCommand<Norbeza.Core.Components.Enums.FullCut> ChangeFullCut => _changeFullCutCommand;
      public StructDelegateCommand<Core.MarkerComponents.Centerline> ChangeCenterline => _changeCenterlineCommand;
      public StructDelegateCommand<Core.MarkerComponents.Underline6And9> ChangeUnderline => _changeUnderlineCommand;

      /// <summary>
      /// Sets ReloadMode around the publish so that commands run in response are skipped. This
      /// method takes no lock itself.
      /// </summary>
      public void PublishNewSettingsValue<T>(T value)
      {
         ReloadMode = true;
         _eventAggregator.GetEvent<SettingsChangedEvent<T>>()?.Publish(value);
         ReloadMode = false;
      }
   }
}
