/*
 * Gives the new-document backstage a fixed template name and a single-sided layout with one column
 * and a settable row count that starts at 1.
 */
using Ralsalor.Core;
using Ralsalor.Core.Ribbon;
using Ralsalor.Core.TemplateSelectors;

namespace Ralsalor.Printing.TSeriesDevices.ViewModel
{
    public class RalsalorDocumentTemplateSelectorViewModel : INewDocumentBackstageDataTemplate, IDataTemplateNameProvider
    {
        #region Implementation of IDataTemplateNameProvider

        public string DataTemplateName
        {
            get { return "RalsalorDocumentTemplateSelector"; }
        }

        #endregion

        #region Implementation of INewDocumentBackstageDataTemplate

        public int Rows { get; set; } = 1;

        public int Cols
        {
            get { return 1; }
        }

        /// <summary>
        /// BackRows and BackColumns have no setter or initializer, so they stay 0.
        /// </summary>
        public int BackRows { get; }

        public int BackColumns { get; }

        public bool DuplicateFrontSide
        {
            get { return false; }
        }

        #endregion
    }
}
