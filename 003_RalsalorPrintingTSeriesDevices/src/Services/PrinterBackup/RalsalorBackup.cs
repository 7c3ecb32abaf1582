/*
 * Holds a backup read from a file: the device code, one byte array per page, and whether the read
 * succeeded.
 */
using Ralsalor.Core;

namespace Ralsalor.Printing.TSeriesDevices.Services.PrinterBackup
{
   public class RalsalorBackup : IRalsalorBackup
   {
      private readonly int _deviceCode;
      private readonly bool _isValid;
      private readonly byte[][] _data;

      public int DeviceCode
      {
         get
         {
            return _deviceCode;
         }
      }

      public bool IsValid
      {
         get
         {
            return _isValid;
         }
      }

      public byte[][] Data
      {
         get
         {
            return _data;
         }
      }

      /// <summary>
      /// The shared Invalid instance has IsValid false, DeviceCode 0 and null Data. Every instance
      /// made through the public constructor is valid.
      /// </summary>
      public static readonly RalsalorBackup Invalid = new RalsalorBackup(false);

      public RalsalorBackup(int deviceCode, byte[][] data)
         : this(true)
      {
         _deviceCode = deviceCode;
         _data = data;
      }

      private RalsalorBackup(bool isValid)
      {
         _isValid = isValid;
      }
   }
}
