/*
 * Read-only view of a cloud data source: its DataSourceType and minimal valid Version.
 */
using System;
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Cloud.Abstract
{
    public interface ICloudComponentDataSource
    {
        DataSourceType Type { get; }
        Version MinimalValidVersion { get; }
    }
}
