namespace Ralsalor.NavigatorPane.Service
{
	using System;
	using System.Collections.ObjectModel;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using Prism.Commands;
	using Prism.Events;
	using Ralsalor.Business.Events;
	using Ralsalor.Core.Controller;
	using Ralsalor.Core.MarkerComponents;
	using Ralsalor.Core.Services;
	using Ralsalor.Core.Views;
	using Ralsalor.Core.ViewModels.MarkerComponents;

	/// <summary>
	/// Обработчик команд копирования, вырезания и вставки.
	/// </summary>
	public class ClipboardCommandService : IClipboardCommandService
	{
		/// <summary>
		/// Синхронизатор.
		/// </summary>
		private readonly object _syncRoot = new object();

		/// <summary>
		/// Интерфейс управления доступом к буферу обмена.
		/// </summary>
		private readonly IClipboardServiceWrapper _clipboardServiceWrapper;

		/// <summary>
		/// Navigator ViewModel.
		/// </summary>
		private INavigatorViewModelCore _navigatorViewModelCore;

		/// <summary>
		/// Grid компонент.
		/// </summary>
		private IEditableGridComponentViewModel _gridComponentViewModel;

		/// <summary>
		/// Комманда копирования.
		/// </summary>
		private readonly DelegateCommand _copyCommand;

		/// <summary>
		/// Комманда вставки.
		/// </summary>
		private readonly DelegateCommand _pasteCommand;

		/// <summary>
		/// Комманда вырезки.
		/// </summary>
		private readonly DelegateCommand _cutCommand;

		/// <summary>
		/// Признак readonly.
		/// </summary>
		private bool _readOnlySolutions;

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="eventAggregator">Агрегатор событий.</param>
		/// <param name="clipboardServiceWrapper">Интерфейс управления доступом к буферу обмена.</param>
		public ClipboardCommandService(IEventAggregator eventAggregator, IClipboardServiceWrapper clipboardServiceWrapper)
		{
			// The wrapper does the actual clipboard work. This service only gates the commands and
			// keeps their enabled state current.
			this._clipboardServiceWrapper = clipboardServiceWrapper;

			this._copyCommand = new DelegateCommand(this.CopyExecute, this.CanCopy);
			this._pasteCommand = new DelegateCommand(this.PasteExecute, this.CanPaste);
			this._cutCommand = new DelegateCommand(this.CutExecute, this.CanCut);

			// The null-conditional subscribe means a missing event leaves that trigger unhandled
			// and does not throw. The command state then simply never refreshes from that source.
			eventAggregator.GetEvent<NavigatorViewModelCreatedEvent>()?.Subscribe(this.OnNavigatorViewModelCreated);
			eventAggregator.GetEvent<FocusChangedEvent>()?.Subscribe(this.OnViewModelGetFocus);
			eventAggregator.GetEvent<ReadOnlySolutionEvent>()?.Subscribe(this.OnReadOnlyChanged);
		}

		///<inheritdoc/>
		public DelegateCommand CopyCommand => this._copyCommand;

		///<inheritdoc/>
		public DelegateCommand PasteCommand => this._pasteCommand;

		///<inheritdoc/>
		public DelegateCommand CutCommand => this._cutCommand;

		/// <summary>
		/// Обработать получение фокуса.
		/// </summary>
		/// <param name="viewModelCore">Компонент получивший фокус.</param>
		private void OnViewModelGetFocus(IGridComponentViewModel viewModelCore)
		{
			// The previous grid is unsubscribed first, so one component is never listened to
			// twice. A component that lost focus no longer refreshes the commands.
			lock (this._syncRoot)
			{
				if (this._gridComponentViewModel != null)
				{
					this._gridComponentViewModel.PropertyChanged -= this.OnViewModelPropertyChanged;
				}

				// Focus moving to anything that is not an editable grid clears the tracked grid.
				// The commands are then re-evaluated so they turn off.
				if(!(viewModelCore is IEditableGridComponentViewModel gridViewModel))
				{
					this._gridComponentViewModel = null;

					this.RaiseCommandsCanExecuteChanged();
					return;
				}

				this._gridComponentViewModel = gridViewModel;
				this._gridComponentViewModel.PropertyChanged += this.OnViewModelPropertyChanged;

				this.RaiseCommandsCanExecuteChanged();
			}
		}

		/// <summary>
		/// Обработать изменения свойств текущего компонента.
		/// </summary>
		/// <param name="sender">Отправитель.</param>
		/// <param name="args">Параметры свойств.</param>
		private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			// Only a change of the read-only mode (fixed text) affects whether the commands are
			// available. Other property changes are ignored to avoid needless re-queries.
			if (args.PropertyName == nameof(IEditableGridComponentViewModel.IsFixed))
			{
				this.RaiseCommandsCanExecuteChanged();
			}
		}

		/// <summary>
		/// Обработать изменение признака readonly.
		/// </summary>
		/// <param name="readOnly">Readonly.</param>
		private void OnReadOnlyChanged(bool readOnly)
		{
			lock (this._syncRoot)
			{
				// A read-only solution disables all three commands, whatever the wrapper reports.
				this._readOnlySolutions = readOnly;

				this.RaiseCommandsCanExecuteChanged();
			}
		}

		/// <summary>
		/// Вставить из буфера обмена.
		/// </summary>
		private void PasteExecute()
		{
			lock (this._syncRoot)
			{
				this._clipboardServiceWrapper.Paste();
			}
		}

		/// <summary>
		/// Копировать компонент.
		/// </summary>
		private void CopyExecute()
		{
			lock (this._syncRoot)
			{
				this._clipboardServiceWrapper.Copy();

				// Copying changes what can be pasted, so the state of every command is refreshed
				// afterwards.
				this.RaiseCommandsCanExecuteChanged();
			}
		}

		/// <summary>
		/// Обработать вырезание комнадой.
		/// </summary>
		private void CutExecute()
		{
			lock (this._syncRoot)
			{
				this._clipboardServiceWrapper.Cut();

				this.RaiseCommandsCanExecuteChanged();
			}
		}

		/// <summary>
		/// Проверка возможности вырезания.
		/// </summary>
		/// <returns>Разрешена / запрещена (true / false).</returns>
		private bool CanCut()
		{
			// The comparison with true also covers a nullable result from the wrapper. A null
			// counts as not allowed.
			return this._clipboardServiceWrapper.CanCut() == true && !this._readOnlySolutions;
		}

		/// <summary>
		/// Проверка возможности вставки.
		/// </summary>
		/// <returns>Разрешена / запрещена (true / false).</returns>
		private bool CanPaste()
		{
			return this._clipboardServiceWrapper.CanPaste() == true && !this._readOnlySolutions;
		}

		/// <summary>
		/// Проверка возможности копирования.
		/// </summary>
		/// <returns>Разрешена / запрещена (true / false).</returns>
		private bool CanCopy()
		{
			return this._clipboardServiceWrapper.CanCopy() == true && !this._readOnlySolutions;
		}

		/// <summary>
		/// Обработать создание окна документа.
		/// </summary>
		/// <param name="viewModelCore">ViewModel для Navigator.</param>
		private void OnNavigatorViewModelCreated(INavigatorViewModelCore viewModelCore)
		{
			lock (this._syncRoot)
			{
				// The previous navigator's selection collection is unsubscribed before it is
				// replaced. Otherwise a stale document view would keep raising refreshes.
				if (this._navigatorViewModelCore != null)
				{
					if (this._navigatorViewModelCore?.SelectedMarkerControllers != null)
					{
						this._navigatorViewModelCore.SelectedMarkerControllers.CollectionChanged -= this.OnSelectedMarkerControllersCollectionChanged;
					}
				}

				this._navigatorViewModelCore = viewModelCore;
				// A null navigator is accepted. In that case nothing is subscribed, and the
				// commands are only re-evaluated.
				if (this._navigatorViewModelCore?.SelectedMarkerControllers != null)
				{
					this._navigatorViewModelCore.SelectedMarkerControllers.CollectionChanged += this.OnSelectedMarkerControllersCollectionChanged;
				}

				this.RaiseCommandsCanExecuteChanged();
			}
		}

		/// <summary>
		/// Обработать изменения выделенной в marker explorer коллекции маркеров.
		/// </summary>
		/// <param name="sender">Отправитель.</param>
		/// <param name="e">Параметры.</param>
		private void OnSelectedMarkerControllersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			lock (this._syncRoot)
			{
				// Changing the marker selection can enable or disable copy and cut, so all
				// commands are re-queried.
				this.RaiseCommandsCanExecuteChanged();
			}
		}

		/// <summary>
		/// Обработать обновление состояния комманд.
		/// </summary>
		private void RaiseCommandsCanExecuteChanged()
		{
			// This does not take the lock itself. Every caller shown already holds it, except the
			// property-change handler.
			this.CopyCommand.RaiseCanExecuteChanged();
			this.CutCommand.RaiseCanExecuteChanged();
			this.PasteCommand.RaiseCanExecuteChanged();
		}
	}
}
