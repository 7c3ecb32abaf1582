/*
 * Import setting whose value comes either from a fixed string or from a column index. Json.NET
 * uses the three-argument constructor when it deserializes one.
 */
using Newtonsoft.Json;

namespace Ralsalor.Core.DataImport
{
    public class SettingsContext
    {
        [JsonConstructor]
        public SettingsContext(int columnIndex, string constValue, bool isConstValue)
        {
            IsConstValue = isConstValue;
            ColumnIndex = columnIndex;
            ConstValue = constValue;
        }

        public SettingsContext(int columnIndex, string constValue)
        {
            IsConstValue = false;
            ColumnIndex = columnIndex;
            ConstValue = constValue;
        }

        /// <summary>
        /// ColumnIndex stays 0 here, so readers must check IsConstValue before they use it.
        /// </summary>
        public SettingsContext(string constValue)
        {
            IsConstValue = true;
            ConstValue = constValue;
        }

        public bool IsConstValue { get; }

        public string ConstValue { get; }

        public int ColumnIndex { get; }
    }
}
