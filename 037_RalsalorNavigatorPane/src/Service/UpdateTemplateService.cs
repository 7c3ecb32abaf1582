/*
 * Makes a serialized component template's text boxes match a list of expected ids. Text boxes
 * whose Id is not expected are removed. Each expected Id with no text box gets a new
 * TextBoxSettings appended to the end. Components that are not text boxes stay where they are, and
 * the list is serialized again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Norbeza.Infrastructure.Serializers;



namespace Ralsalor.NavigatorPane.Service
{
    public class UpdateTemplateService : IUpdateTemplateService
    {
        #region Fields

        private readonly ISerializer _serializer;

        #endregion Fields


        public UpdateTemplateService(ISerializer serializer)
        {
            _serializer = serializer;
        }


        #region IUpdateTemplateService Implementation

        public string UpdateTemplateFor(string template, IList<Guid> expectedTextBoxes)
        {
            var components = _serializer.Deserialize<IList<IComponentSettings>>(template);
            // This is a separate list taken before any removal, so removing from components inside
            // the loop is allowed. It also still holds removed boxes, so the settings source used
            // below can be a box that was just dropped.
            var textBoxes = components.OfType<ITextBoxSettings>().ToList();

            foreach (var settings in textBoxes)
            {
                if (!expectedTextBoxes.Contains(settings.Id))
                {
                    components.Remove(settings);
                }
            }

            foreach (var expectedTextBoxId in expectedTextBoxes)
            {
                // The check runs against the original snapshot, not the boxes added in this loop,
                // so an id repeated among missing expected ids is added once per occurrence.
                if (textBoxes.Any(e => e.Id == expectedTextBoxId))
                {
                    continue;
                }

                var textBox = new TextBoxSettings { Id = expectedTextBoxId };
                // New boxes copy their settings from the first text box in the template; with no
                // text box there, the new box keeps its default settings.
                textBoxes.FirstOrDefault()?.CopySettingsTo(textBox);

                components.Add(textBox);
            }

            return _serializer.Serialize(components);
        }

        #endregion IUpdateTemplateService Implementation
    }
}
