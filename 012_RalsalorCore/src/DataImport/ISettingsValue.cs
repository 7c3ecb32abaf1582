/*
 * A setting's string value, its change flag, and whether it is plain text or a combo with options.
 */
using System.Collections.Generic;

namespace Ralsalor.Core.DataImport
{
    public interface ISettingsValue
    {
        bool IsChanged { get; set; }
        bool IsTextValue { get; }
        bool IsComboValue { get; }

        string Value { get; set; }
        IList<ComboOption> Options { get; }
    }
}
