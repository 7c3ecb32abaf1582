/*
 * Adapts a WPF data object to the application's own data object interface, catching COMExceptions
 * so format queries return null or false instead of throwing.
 */
using System.Runtime.InteropServices;
using System.Windows;
using IDataObject = Ralsalor.Core.Services.IDataObjectWrapper;

namespace Ralsalor.Core.Services
{
    public class DataObjectWrapper : IDataObject
    {
        #region Private Members

        private readonly System.Windows.IDataObject _dataObject;

        #endregion

        #region Constructors

        public DataObjectWrapper(System.Windows.IDataObject dataObject)
        {
            _dataObject = dataObject;
        }

        #endregion

        #region Public Methods

        public T? GetData<T>(string format) where T : class
        {
            try
            {
                // The as cast also yields null when the stored data is not of type T, so null
                // covers missing, mismatched and failed reads alike.
                return _dataObject.GetData(format) as T;
            }
            catch (COMException)
            {
                return null;
            }
        }

        public bool GetDataPresent(string format)
        {
            try
            {
                return _dataObject.GetDataPresent(format);
            }
            catch (COMException)
            {
                // Returning false on failure makes a failed clipboard read look the same as the
                // format being absent.
                return false;
            }
        }
        #endregion
    }
}
