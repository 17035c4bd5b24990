/*
 * Holds the three selection states used for IsSelected.
 */
namespace NGPluginLayoutFlexRNS
{
    public class Selectable
    {

        public enum Types
        {
            None,
            Selected,
            SelectedPrimary
        }

    }
}
