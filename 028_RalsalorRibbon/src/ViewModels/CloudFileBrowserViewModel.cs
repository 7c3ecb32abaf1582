/*
 * Supplies a cloud file list and storage usage figures for binding. RefreshAsync gets account info
 * from the base-class validation and stops if the browser is not enabled. Otherwise it sets the
 * total in megabytes, a scaled used size with its unit text, and a usage percentage, each raising
 * a property-change notification. It then loads the owned projects from the HTTPS form of the
 * cloud address and turns each one into a file view model through the subclass factory.
 * Authentication events repeat this refresh only while the browser is active.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Norbeza.Cloud.Utilities.Models;
using Norbeza.Cloud.Utilities.Services;
using Prism.Events;
using Ralsalor.Core;
using Ralsalor.Core.Events;
using Ralsalor.Core.Helpers;
using Ralsalor.Business.Factories;
using Ralsalor.Ribbon.ViewModels.FileBrowser;

namespace Ralsalor.Ribbon.ViewModels;

[CLSCompliant(false)]
public abstract class CloudFileBrowserViewModel : CloudBrowserViewModel<ICloudFileViewModel>, ICloudStorageViewModel
{
    protected readonly IEventAggregator EventAggregator;
    private readonly IAuthenticationService _authenticationService;
    private readonly ICloudAccountInfoService _cloudAccountInfoService;

    private double _usedStoragePercentage;
    private double _storageSizeInMegabytes;
    private double _usedStorageSize;
    private string _usedStorageUnit;

    /// <summary>
    /// One binary megabyte, 1,048,576 bytes, used both for the total conversion and as the top
    /// threshold when choosing a unit.
    /// </summary>
    private const long BytesPerMegabyte = 1024 * 1024;

    /// <summary>
    /// RefreshAsync passes every owned-project metadata entry through this, so subclasses decide
    /// the concrete item type.
    /// </summary>
    protected internal abstract ICloudFileViewModel CreateCloudFile(FileMetadata metadata);

    public override bool IsSelectable => true;

    public override async Task RefreshAsync()
    {
        // Validation runs first because its result carries the storage figures; IsEnabled is
        // checked only afterward, so a disabled browser changes no figures or files.
        var accountInfo = await ValidateWithStorageInfoAsync();

        if (!IsEnabled)
            return;

        StorageSizeInMegabytes = accountInfo.StorageSize / BytesPerMegabyte;

        UpdatedUsedStorageMetrics(accountInfo.UsedStorageSize);

        // A zero total gives 0 instead of dividing by zero. Example: 1,572,864 used of 10,485,760
        // gives 15.
        UsedStoragePercentage = accountInfo.StorageSize!=0? Math.Round((double)accountInfo.UsedStorageSize / accountInfo.StorageSize * 100,2):0;

        var projectsResult = await _cloudAccountInfoService.GetOwnedProjectsAsync(new Uri(_authenticationService.GetCloudAddress().ToHttps()), UserAgentStaticFactory.UserAgent);
        // The non-short-circuit OR keeps an error flag that was already set; a successful project
        // query never clears it.
        IsConnectionError = IsConnectionError | !projectsResult.IsSuccess;
        IEnumerable<FileMetadata> files = projectsResult.Data;

        FilesCollection.AddRange(files.Select(CreateCloudFile).ToList());

        IsBusy = false;
    }

    /// <summary>
    /// Chooses the largest unit the value reaches and rounds to two decimals: 1,572,864 gives 1.5
    /// MB, 1,536 gives 1.5 KB, and 500 stays 500 bytes.
    /// </summary>
    private void UpdatedUsedStorageMetrics(long usedStorageSize)
    {
        if (usedStorageSize >= BytesPerMegabyte)
        {
            UsedStorageSize = Math.Round((double)usedStorageSize / BytesPerMegabyte, 2);
            UsedStorageUnit = Properties.Resources.MB;
        }
        else if (usedStorageSize >= 1024)
        {
            UsedStorageSize = Math.Round((double)usedStorageSize / 1024, 2);
            UsedStorageUnit = Properties.Resources.KiloByte;
        }
        else
        {
            UsedStorageSize = usedStorageSize;
            UsedStorageUnit = Properties.Resources.Bytes;
        }
    }

    public override string Name => Properties.Resources.FileBrowserCloudFile;

    protected CloudFileBrowserViewModel(
        IEventAggregator eventAggregator, 
        IAuthenticationService authenticationService,
        ICloudAccountInfoService cloudAccountInfoService,
        IAuthenticationViewModel authenticationViewModel) : base(authenticationService, cloudAccountInfoService, authenticationViewModel)
    {
        _authenticationService = authenticationService;
        _cloudAccountInfoService = cloudAccountInfoService;
        EventAggregator = eventAggregator;

        EventAggregator.GetEvent<AuthenticationEvent>().Subscribe(HandleAuthenticationAsync);

        // Lists files by name in ascending order, whatever order the service returns them in.
        FilesCollectionView.SortDescriptions.Add(new SortDescription(nameof(ICloudFileViewModel.FileName), ListSortDirection.Ascending));
    }

    /// <summary>
    /// The authentication flag is ignored; only IsActive decides whether a reload happens.
    /// </summary>
    private async void HandleAuthenticationAsync(bool isAuthenticated)
    {
        if (IsActive)
            await RefreshAsync();
    }

    public double UsedStoragePercentage
    {
        get => _usedStoragePercentage;
        set
        {
            _usedStoragePercentage = value;
            RaisePropertyChanged(nameof(UsedStoragePercentage));
        }
    }

    public double StorageSizeInMegabytes
    {
        get => _storageSizeInMegabytes;
        set
        {
            _storageSizeInMegabytes = value;
            RaisePropertyChanged(nameof(StorageSizeInMegabytes));
        }
    }
    /// <summary>
    /// The value is already scaled into UsedStorageUnit, so read the two together.
    /// </summary>
    public double UsedStorageSize
    {
        get => _usedStorageSize;
        set
        {
            _usedStorageSize = value;
            RaisePropertyChanged(nameof(UsedStorageSize));
        }
    }
    public string UsedStorageUnit
    {
        get => _usedStorageUnit;
        set
        {
            _usedStorageUnit = value;
            RaisePropertyChanged(nameof(UsedStorageUnit));
        }
    }
}
