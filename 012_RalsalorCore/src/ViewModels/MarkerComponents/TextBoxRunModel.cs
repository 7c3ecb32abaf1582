/*
 * Holds one run of text and its baseline alignment as settable properties behind the
 * ITextBoxRunModel interface.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Core.ViewModels.MarkerComponents
{
    public class TextBoxRunModel: ITextBoxRunModel
    {
        /// <summary>
        /// Nothing here checks this value, and it stays null until assigned.
        /// </summary>
        public string TextValue { get; set; }

        public BaselineAlignment BaselineAlignment { get; set; }
    }
}
