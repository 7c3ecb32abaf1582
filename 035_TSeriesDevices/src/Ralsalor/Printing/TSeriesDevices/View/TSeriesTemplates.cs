/*
 * An empty ResourceDictionary subclass that adds no resources or behaviour of its own.
 */
using System.Windows;

namespace Ralsalor.Printing.TSeriesDevices.View
{
    public class TSeriesTemplates : ResourceDictionary
    {
    }
}
