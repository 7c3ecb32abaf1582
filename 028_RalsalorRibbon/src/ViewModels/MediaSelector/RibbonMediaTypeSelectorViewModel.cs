/*
 * Root page of the media selector. Initialize replaces Items with one item view model per
 * media-type group, each made by the factory and initialized with its group. CanGoBack is fixed at
 * false.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Mvvm;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Ribbon.ViewModels.MediaSelector
{
	public class RibbonMediaTypeSelectorViewModel : BindableBase, IRibbonMediaTypeSelectorViewModel
	{
		private readonly Func<IRibbonMediaTypeItemViewModel> _createRibbonMediaTypeItemViewModel;

		public RibbonMediaTypeSelectorViewModel(Func<IRibbonMediaTypeItemViewModel> createRibbonMediaTypeItemViewModel)
			=> _createRibbonMediaTypeItemViewModel = createRibbonMediaTypeItemViewModel;

		private string _title;
		private readonly ObservableCollection<IRibbonMediaTypeItemViewModel> _items = new ObservableCollection<IRibbonMediaTypeItemViewModel>();
		public ObservableCollection<IRibbonMediaTypeItemViewModel> Items => _items;

		public void Initialize(string title, IList<IGrouping<IMediaType, IMedia>> groupings)
		{
			Title = title;

			// Items is cleared and refilled rather than replaced, so bindings keep the same
			// collection across repeated Initialize calls.
			Items.Clear();
			foreach (var grouping in groupings)
			{
				var item = _createRibbonMediaTypeItemViewModel();
				item.Initialize(grouping);
				Items.Add(item);
			}
		}

		public string Title
		{
			get => _title;
			private set => _title = value;
		}

		public bool CanGoBack => false;
	}
}
