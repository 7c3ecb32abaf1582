/*
 * Holds the choices made in a new-document backstage template for a grid-based document. These are
 * whether it is double-sided, the front grid size, the back grid size and a duplicate-front flag.
 * Each size defaults to 1. DataTemplateName returns the runtime type name, so a template lookup
 * keys on the concrete class, including any subclass.
 */
using Ralsalor.Core.Ribbon;
using Ralsalor.Core.TemplateSelectors;

namespace Ralsalor.Printing.GridReliant.ViewModel
{
    public class GridReliantDocumentTemplateSelectorViewModel : INewDocumentBackstageDataTemplate, IDataTemplateNameProvider
    {
        /// <summary>
        /// Fixed at construction and exposed read-only, unlike every other option here.
        /// </summary>
        private readonly bool doubleSide;

        public bool DoubleSide
        {
            get => doubleSide;
        }

        private int cols = 1;
        private int rows = 1;
        private int backRows = 1;
        private int backColumns = 1;
        private bool duplicateFrontSide;

        public GridReliantDocumentTemplateSelectorViewModel(bool doubleSide)
        {
            this.doubleSide = doubleSide;
        }

        public string DataTemplateName => GetType().Name;

        /// <summary>
        /// This and the setters below store values as given, with no range check and no change
        /// notification.
        /// </summary>
        public int Cols
        {
            get => cols;
            set => cols = value;
        }

        public int Rows
        {
            get => rows;
            set => rows = value;
        }

        public int BackRows
        {
            get => backRows;
            set => backRows = value;
        }

        public int BackColumns
        {
            get => backColumns;
            set => backColumns = value;
        }

        public bool DuplicateFrontSide
        {
            get => duplicateFrontSide;
            set => duplicateFrontSide = value;
        }
    }
}
