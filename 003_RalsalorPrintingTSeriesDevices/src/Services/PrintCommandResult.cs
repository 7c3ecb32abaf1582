/*
 * Carries the result of building print commands: the batches of printer command sets and an
 * expected storage figure. Both are kept as given, and the list is held by reference.
 */
using System.Collections.Generic;
using Ralsalor.Printing.TSeriesDevices.Model;

namespace Ralsalor.Printing.TSeriesDevices.Services
{
   public class PrintCommandResult
   {
      private readonly int _expectedStorage;
      private readonly IList<PrinterCommandsSet> _batches;

      public PrintCommandResult(IList<PrinterCommandsSet> batches, int expectedStorage)
      {
         _batches = batches;
         _expectedStorage = expectedStorage;
      }

      public int ExpectedStorage => _expectedStorage;

      public IList<PrinterCommandsSet> Batches => _batches;
   }
}
