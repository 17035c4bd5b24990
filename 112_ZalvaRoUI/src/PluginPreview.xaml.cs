/*
 * Displays whatever preview the assigned NGPluginParagraph creates, and rebuilds the content each
 * time Plugin changes.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    public class PluginPreview : ContentControl
    {
        /// <summary>
        /// The change callback forwards both the new and the old value, but only the new one
        /// decides the content.
        /// </summary>
        public static readonly DependencyProperty PluginProperty = DependencyProperty.Register("Plugin", typeof(NGPluginParagraph), typeof(PluginPreview), new UIPropertyMetadata(null, delegate (DependencyObject s, DependencyPropertyChangedEventArgs e)
        {
            ((PluginPreview)s).Update((NGPluginParagraph)e.NewValue, (NGPluginParagraph)e.OldValue);
        }));

        public NGPluginParagraph Plugin
        {
            get { return (NGPluginParagraph)GetValue(PluginProperty); }
            set { SetValue(PluginProperty, value); }
        }

        /// <summary>
        /// Assigning the same plugin instance again raises no change callback, so no new preview is
        /// created.
        /// </summary>
        void Update(NGPluginParagraph newPlguin, NGPluginParagraph oldPlugin)
        {
            // When Plugin is set to null the preview is cleared.
            Content = newPlguin == null ? null : newPlguin.CreatePreview();
        }

    }
}
