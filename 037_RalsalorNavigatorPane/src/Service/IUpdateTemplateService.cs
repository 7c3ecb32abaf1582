/*
 * Declares rewriting a template string against a list of expected text box ids.
 */
using System;
using System.Collections.Generic;

namespace Ralsalor.NavigatorPane.Service
{
    public interface IUpdateTemplateService
    {
        string UpdateTemplateFor(string template, IList<Guid> expectedTextBoxes);
    }
}
