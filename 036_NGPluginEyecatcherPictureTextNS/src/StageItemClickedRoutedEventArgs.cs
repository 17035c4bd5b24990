using System.Windows;

namespace NGPluginEyecatcherPictureTextNS
{
    /// <summary>
    /// Handler of StageWithPicture.ItemClicked.
    /// </summary>
    public delegate void StageItemClickedRoutedEventHandler(object sender, StageItemClickedRoutedEventArgs e);

    /// <summary>
    /// Raised by the stage when an item (or, with Item null, the empty stage) was clicked; bubbles
    /// as StageWithPicture.ItemClickedEvent.
    /// </summary>
    public class StageItemClickedRoutedEventArgs : RoutedEventArgs
    {
        public StageItem Item { get; private set; }

        public StageItemClickedRoutedEventArgs(StageItem item, object source)
            : base(StageWithPicture.ItemClickedEvent, source)
        {
            Item = item;
        }

        protected override void InvokeEventHandler(System.Delegate genericHandler, object genericTarget)
        {
            ((StageItemClickedRoutedEventHandler)genericHandler)(genericTarget, this);
        }
    }
}
