/*
 * Holds a copy of a marker template's id and content; the parameterless constructor and a null
 * source both leave the default values.
 */
using Ralsalor.Domain.Entities;

namespace Ralsalor.Business.DataTransferObjects
{
    public class MarkerTemplateDto : IMarkerTemplate
    {
        public int Id { get; set; }

        public string Content { get; set; }

        public MarkerTemplateDto() {}

        public MarkerTemplateDto(IMarkerTemplate template)
        {
            if (template == null) return;
            
            Id = template.Id;
            Content = template.Content;
        }
    }
}
