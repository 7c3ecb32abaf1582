/*
 * Direction of an inline merge: to the left (0) or to the right (1).
 */
namespace Ralsalor.Core.Models
{
    public enum MergeDirections
    {
        ToLeftInline = 0,
        ToRightInline = 1
    }
}
