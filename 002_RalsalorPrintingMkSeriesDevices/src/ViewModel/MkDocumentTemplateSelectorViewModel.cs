/*
 * Holds the options for a new MK document: a grid of columns and rows that both default to 1, a
 * double-side flag fixed at construction, a front-side duplication flag, and the name of the view
 * template to show.
 */
using Ralsalor.Core.Ribbon;
using Ralsalor.Core.TemplateSelectors;

namespace Ralsalor.Printing.MkSeriesDevices.ViewModel
{
    public class MkDocumentTemplateSelectorViewModel : INewDocumentBackstageDataTemplate
    {
        public int Cols { get; set; } = 1;

        public int Rows { get; set; } = 1;

        public bool DoubleSide  { get; }

        public MkDocumentTemplateSelectorViewModel(bool doubleSide)
        {
            DoubleSide = doubleSide;
        }

        public string DataTemplateName => "MkDocumentTemplateSelectorView";

        public bool DuplicateFrontSide { get; set; }
    }
}
