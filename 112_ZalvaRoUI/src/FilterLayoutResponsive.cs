/*
 * Three filter choices for layout responsiveness: All, Responsive or Desktop.
 */
namespace ZalvaRo.UI
{
    public enum FilterLayoutResponsive
    {
        All, Responsive, Desktop
    }
}
