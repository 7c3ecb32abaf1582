/*
 * Wraps one row of TextWithMetadata items in an observable collection, so bindings see items that
 * are added or removed later.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using Ralsalor.Core.Models;
using Prism.Mvvm;

namespace Ralsalor.NavigatorPane.ViewModels
{
  public class DataRow : BindableBase
  {
    private readonly ObservableCollection<TextWithMetadata> _issues;

    public DataRow(params TextWithMetadata[] data)
    {
      // The items are copied into a new collection, and calling with no arguments gives an empty
      // row.
      _issues = new ObservableCollection<TextWithMetadata>(data);
    }

    public ObservableCollection<TextWithMetadata> Data
    {
      get { return _issues; }
    }
  }
}
