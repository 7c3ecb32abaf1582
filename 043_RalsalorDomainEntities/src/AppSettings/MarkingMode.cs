/*
 * Marking mode with an id and a translation list that is created empty and can only be filled in
 * place.
 */
using System.Collections.Generic;

namespace Ralsalor.Domain.Entities.AppSettings
{
    public class MarkingMode : IMarkingMode
    {
        public MarkingMode()
        {
            TranslationsList = new List<IMarkingModeTranslation>();
        }
        
        public int Id { get; set; }

        public IList<IMarkingModeTranslation> TranslationsList { get; }
    }
}
