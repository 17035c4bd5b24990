using System.Windows;
using ZalvaRo.UI;

namespace ProjectCentralNS {
    /// <summary>
    /// Lets a control name the window that holds it as owner of the dialogs it opens
    /// (owner.GetParentWindow()), through NGUI.GetParentWindow.
    /// </summary>
    static class NGUIExtensions {
        public static Window GetParentWindow(this UIElement control) {
            return NGUI.GetParentWindow(control);
        }
    }
}
