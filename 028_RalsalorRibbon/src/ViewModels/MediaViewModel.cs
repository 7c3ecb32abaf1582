/*
 * Wraps one media entity for ribbon display, passing its code, colors, family, type and
 * description through read-only properties and building image URIs from its image name. Devices
 * are filtered and sorted once in the constructor. Favorite is the only mutable state: setting the
 * property reports the change to the callback given at construction, while SetFavorite does not.
 */
using Ralsalor.Core;
using Ralsalor.Domain.Entities.AppSettings;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Ralsalor.Ribbon.ViewModels
{
	public class MediaViewModel : BindableBase, IMediaViewModel
	{
		#region [ Declarations ]

		private readonly Action<int, bool> addToFavorites;
		private readonly string mediaPicturePathLow;
		private bool favorite;
		private readonly IMedia media;
		private readonly string description;
		private readonly ICollection<FilterComboViewModel> mediaDevices;
		private readonly string resourceDirectory = Directory.Resources;
		#endregion
		#region [ Constructors ]

		public MediaViewModel(IMedia media, Action<int, bool> addToFavorites = null, string description = null)
		{
			this.addToFavorites = addToFavorites;
			this.description = description;
			this.media = media;
			// A media without an image name falls back to a placeholder file, resolved later
			// against the resource directory.
			mediaPicturePathLow = media.ImageName ?? "noImage.png";
			var devices = media.Devices;
			// Keeps only devices whose Id is in the supported printer list, makes each image a WPF
			// pack URI and sorts by Name; with no device collection, MediaDevices stays null.
			mediaDevices = devices?.Where(e => PrintersCodes.SupportedPrinters().Contains(e.Id))
				 .Select(e => new FilterComboViewModel(e.Id, e.Code, string.Format(CultureInfo.InvariantCulture, @"pack://application:,,,/{0}", e.ImageName)))
				 .OrderBy(e => e.Name)
				 .ToList();
		}

		#endregion


		#region [ Properties ]

		public IMedia Media
		{
			get { return media; }
		}

		public string MediaPictureLow
		{
			get { return string.Format(CultureInfo.InvariantCulture, @"file://{0}/{1}", resourceDirectory, mediaPicturePathLow); }
		}
		public string MediaPictureMedium
		{
			get { return string.Format(CultureInfo.InvariantCulture, @"file://{0}/{1}", resourceDirectory, mediaPicturePathLow); }
		}
		public string MediaCode
		{
			get { return Media.Code; }
		}
		public bool HalogenFree
		{
			get { return Media.HalogenFree; }
		}
		public bool Standard
		{
			get { return Media.IsStandard; }
		}
		public string MediaFamilyName
		{
			get { return Media.Family.Name; }
		}

		public string MediaDimensionDescription
		{
			get { return description; }
		}

		public string MediaBackgroundColor
		{
			get { return Media.Color.MediaColorCode; }
		}

		public string MediaForegroundColor
		{
			get { return Media.Color.ForegroundColorCode; }
		}

		public string MediaTypeName
		{
			get { return Media.MediaDimension.MediaType.Code; }
		}

		public ICollection<FilterComboViewModel> MediaDevices
		{
			get { return mediaDevices; }
		}

		public bool Favorite
		{
			get { return favorite; }
			// SetProperty calls AddOrRemoveFromFavorites only when the value actually changes, so
			// assigning the current value again does not invoke the callback.
			set { SetProperty(ref favorite, value, AddOrRemoveFromFavorites); }
		}

		#endregion

		#region [ Private Methods ]

		private void AddOrRemoveFromFavorites()
		{
			addToFavorites?.Invoke(Media.Id, favorite);
		}

		#endregion

		#region [ Public Methods ]

		/// <summary>
		/// Writes the backing field directly, so neither PropertyChanged nor the addToFavorites
		/// callback is raised.
		/// </summary>
		public void SetFavorite()
		{
			favorite = true;
		}

		#endregion
	}
}
