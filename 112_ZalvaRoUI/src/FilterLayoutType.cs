/*
 * Three filter choices for layout type: All, Flex or Pro.
 */
namespace ZalvaRo.UI
{
    public enum FilterLayoutType
    {
        All, Flex, Pro
    }
}
