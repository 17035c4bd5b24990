/*
 * Defines the three selection states of an item: none, selected, or primary-selected.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo.UI;

namespace NGPluginLayoutFlexNS
{
    public class Selectable
    {
        #region selectable
        public enum Types
        {
            None,
            Selected,
            SelectedPrimary
        }

        #endregion
    }
}
