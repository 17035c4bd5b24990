/*
 * Declares no members; it inherits everything from NGCustomFooterRow2Columns and only its type
 * differs.
 */
namespace NGPluginLayoutFlexRNS
{
    public class NGCustomFooterRow2Columns1by3 : NGCustomFooterRow2Columns
    {
    }
}
