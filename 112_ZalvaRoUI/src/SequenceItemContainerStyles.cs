/*
 * Four sequence item container styles: Default, Active, End and ActiveEnd.
 */
namespace ZalvaRo.UI
{
    public enum SequenceItemContainerStyles
    {
        Default, Active, End, ActiveEnd
    }
}
