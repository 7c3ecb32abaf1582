/*
 * Names a sequence format and holds its ordered list of parts; the name can be changed later,
 * while the list reference is fixed at construction.
 */
using System.Collections.Generic;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.NavigatorPane.ViewModels
{
  public class SequenceFormat : ISequenceFormat
  {
    private string _name;
    private readonly IList<ISequencePart> _format;

    public SequenceFormat(string name, IList<ISequencePart> format)
    {
      Name = name;
      // The list is stored as passed, not copied, so changes made through the caller's reference
      // show here.
      _format = format;
    }

    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }

    public IList<ISequencePart> Format
    {
      get { return _format; }
    }
  }
}
