/*
 * Base WPF control for paragraph editors, plus the routed event an editor raises to ask for
 * navigation to another paragraph. Subclasses override the virtual hooks. The defaults do nothing,
 * accept all input and make QueueSaveRelated report success at once.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo
{
    // Editor Dependency Properties

    public class NGPluginParagraphEditorControl : UserControl
    {
        /// <summary>
        /// Bubbles up the element tree, so any ancestor can handle a GotoParagraph raised inside an
        /// editor; handlers receive GotoParagraphEventArgs.
        /// </summary>
        public static readonly RoutedEvent GotoParagraphRoutedEvent = EventManager.RegisterRoutedEvent(
            "GotoParagraph", RoutingStrategy.Bubble, typeof(GotoParagraphRoutedEventHandler), typeof(NGPluginParagraphEditorControl));

        public event GotoParagraphRoutedEventHandler GotoParagraph
        {
            add { AddHandler(GotoParagraphRoutedEvent, value); }
            remove { RemoveHandler(GotoParagraphRoutedEvent, value); }
        }

        public delegate void GotoParagraphRoutedEventHandler(Object sender, GotoParagraphEventArgs e);

        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(NGPluginParagraphEditorControl),
                new UIPropertyMetadata(null));

        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        public virtual void WriteToControls(NGPluginParagraph paragraph)
        {
        }

        public virtual void ReadFromControls(NGPluginParagraph paragraph)
        {
        }

        public virtual bool Validate(bool displayWarnings)
        {
            return true;
        }

        /// <summary>
        /// The default has nothing related to save, so it calls success synchronously and never
        /// calls error; a null success is skipped.
        /// </summary>
        public virtual void QueueSaveRelated(Action success, NGQueuedTask.ErrorDelegate error)
        {
            if (success != null)
                success();
        }

        public virtual void SetFocus()
        {
        }
    }

    // Editor Event Handler

    public class GotoParagraphEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// UID of the paragraph object to go to, fixed at construction because the setter is
        /// private.
        /// </summary>
        public String ObjectUID { get; private set; }

        public GotoParagraphEventArgs(RoutedEvent routedEvent, string objectUID)
            : base(routedEvent)
        {
            ObjectUID = objectUID;
        }
    }
}
