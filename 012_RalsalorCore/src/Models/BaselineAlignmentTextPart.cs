/*
 * One run of text paired with its baseline alignment.
 */
using Norbeza.Core.Components.Enums;

namespace Ralsalor.Core.Models
{
    public class BaselineAlignmentTextPart
    {
        public string Text { get; set; }

        public BaselineAlignment Alignment { get; set; }
    }
}
