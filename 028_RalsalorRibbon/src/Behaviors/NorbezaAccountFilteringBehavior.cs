using Ralsalor.Ribbon.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace Ralsalor.Ribbon.Behaviors
{
    /// <summary>
    /// Поведение фильтрации для комбобокса со всеми аккаунтами - производит фильтрацию как по имени, так и по адресу электронной почты
    /// </summary>
    public class NorbezaAccountFilteringBehavior : ComboBoxFilteringBehavior
    {
        /// <summary>
        /// Return identifying keys from items for matched given text.
        /// </summary>
        public override List<int> FindMatchingIndexes(string text)
        {
            // A case-insensitive substring match on the name or the e-mail; "ANA" finds "Diana".
            // Indexes come from IndexOf, so an account listed twice yields its first index twice.
            return ComboBox.Items
                .OfType<INorbezaAccountViewModel>()
                .Where(account => account.FullName.IndexOf(text, StringComparison.OrdinalIgnoreCase) > -1 ||
                                 account.Email.IndexOf(text, StringComparison.OrdinalIgnoreCase) > -1)
                .Select(account => ComboBox.Items.IndexOf(account))
                .ToList();
        }
    }
}
