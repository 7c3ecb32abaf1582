namespace Ralsalor.NavigatorPane.Service
{
	using System;
	using System.Linq;
	using System.Windows;
	using System.Windows.Input;
	using Prism.Regions;
	using Ralsalor.Business.Views;
	using Ralsalor.Core;

	/// <summary>
	/// Сервис работы с DocumentRegion.
	/// </summary>
	public class DocumentRegionService : IDocumentRegionService
	{
		/// <summary>
		/// Region manager.
		/// </summary>
		private readonly IRegionManager _regionManager;

		/// <summary>
		/// Делегат для создания INavigatorView.
		/// </summary>
		private readonly Func<INavigatorView> _createNavigatorView;

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="regionManager">Region manager.</param>
		/// <param name="createNavigatorView">Метод для создания NavigatorView.</param>
		public DocumentRegionService(IRegionManager regionManager, Func<INavigatorView> createNavigatorView)
		{
			this._regionManager = regionManager;
			this._createNavigatorView = createNavigatorView;
		}

		///<inheritdoc/>
		public INavigatorView CreateDocumentView()
		{
			var documentRegion = this._regionManager.Regions[RegionNames.DocumentsRegion];

			// Any existing navigator view is disposed and removed first, so the region holds at
			// most one. This keeps SingleOrDefault from throwing.
			RemoveExistView(documentRegion);

			var navigatorView = this._createNavigatorView();
			// If the region is missing, the view is still created and returned but never shown.
			documentRegion?.Add(navigatorView);

			return navigatorView;
		}

		///<inheritdoc/>
		public void RemoveDocumentView()
		{
			var documentRegion = this._regionManager.Regions[RegionNames.DocumentsRegion];

			RemoveExistView(documentRegion);
		}

		/// <summary>
		/// Удалить созданные представления.
		/// </summary>
		/// <param name="region">Регион.</param>
		private static void RemoveExistView(IRegion region)
		{
			// Two navigator views in the region would make SingleOrDefault throw.
			var navigatorView = region?.Views.OfType<INavigatorView>().SingleOrDefault();
			if (navigatorView != null)
			{
				var window = Application.Current?.MainWindow;
				if (window != null)
				{
					// Focus is cleared before removal so the main window does not keep focus on an
					// element of the view being removed.
					FocusManager.SetFocusedElement(window, null);
				}

				// The view model is disposed before the view leaves the region.
				navigatorView.ViewModel.Dispose();
				region.Remove(navigatorView);
			}
		}
	}
}
