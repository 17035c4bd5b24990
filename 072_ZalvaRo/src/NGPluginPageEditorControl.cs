/*
 * Base WPF control for plugin page editors: it defines the routed events that an editor raises
 * toward its hosts and the virtual hooks that hosts call on it. GotoParagraph, SaveAndPreview and
 * SaveAndViewInBrowser bubble, so any container above the editor in the element tree can handle
 * them. The default hooks do nothing, report valid, or invoke the completion callback at once, so
 * a subclass overrides only the hooks it needs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;

namespace ZalvaRo
{
	public class NGPluginPageEditorControl : UserControl
	{
        #region RoutedEvents and event handlers -----------------------
        /// <summary>
        /// Delegate type used when registering GotoParagraph, so handlers receive
        /// GotoParagraphEventArgs and not plain RoutedEventArgs.
        /// </summary>
        public delegate void GotoParagraphRoutedEventHandler(object sender, GotoParagraphEventArgs e);

        /// <summary>
        /// Bubble routing sends the event from the element that raises it up through its ancestors,
        /// so a host can handle it without holding a reference to the editor.
        /// </summary>
        public static readonly RoutedEvent GotoParagraphRoutedEvent = EventManager.RegisterRoutedEvent("GotoParagraph", RoutingStrategy.Bubble, typeof(GotoParagraphRoutedEventHandler), typeof(NGPluginPageEditorControl));


        // Provide CLR accessors for assigning an event handler.
        public event GotoParagraphRoutedEventHandler GotoParagraph
        {
            add { AddHandler(GotoParagraphRoutedEvent, value); }
            remove { RemoveHandler(GotoParagraphRoutedEvent, value); }
        }
        #endregion RoutedEvents and event handlers -------------------

        #region preview events---------------------------
		/// <summary>
		/// Uses the plain RoutedEventHandler, so the event carries no data beyond its source.
		/// </summary>
		public static readonly RoutedEvent SaveAndPreviewEvent = EventManager.RegisterRoutedEvent("SaveAndPreview", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NGPluginPageEditorControl));

		// Provide CLR accessors for assigning an event handler.
		public event RoutedEventHandler SaveAndPreview
		{
			add { AddHandler(SaveAndPreviewEvent, value); }
			remove { RemoveHandler(SaveAndPreviewEvent, value); }
		}



		public static readonly RoutedEvent SaveAndViewInBrowserEvent = EventManager.RegisterRoutedEvent("SaveAndViewInBrowser", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NGPluginPageEditorControl));

		// Provide CLR accessors for assigning an event handler.
		public event RoutedEventHandler SaveAndViewInBrowser
		{
			add { AddHandler(SaveAndViewInBrowserEvent, value); }
			remove { RemoveHandler(SaveAndViewInBrowserEvent, value); }
		}
		#endregion preview events ------------------------

		#region Eigenschaften---------------
		/// <summary>
		/// Registered with no change callback, so setting Session triggers nothing in this class.
		/// Because it is a dependency property, it can also be set through data binding.
		/// </summary>
		public static readonly DependencyProperty SessionProperty = System.Windows.DependencyProperty.Register(
		  "Session", typeof(NGSession), typeof(NGPluginPageEditorControl),
		  new UIPropertyMetadata((PropertyChangedCallback)null));

		/// <summary>
		/// The NextGen session. NextGen plugins mostly need a reference to that session.
		/// </summary>
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}
        #endregion Eigenschaften--------------

        #region Methoden-------------------
        /// <summary>
        /// The default reports completion at once. An override must still invoke finished itself,
        /// or a caller that relies on it is never notified.
        /// </summary>
        public virtual void EditParagraph(string uid, Action finished)
        {
			if (finished != null)
				finished();
        }

        public virtual void EditOrSelectProduct()
        {
        }

        /// <summary>
        /// The default cannot fail, so error is ignored and finished runs synchronously before the
        /// method returns.
        /// </summary>
        public virtual void QueueSave(Action finished, NGQueuedTask.ErrorDelegate error)
        {
			// Methodenrumpf, der je nach Plugin überschrieben wird
			if (finished != null)
				finished();
        }

        public virtual void SetFocus()
        {
        }

        public virtual void WriteToControls(NGPluginPage page)
        {
        }

        public virtual void ReadFromControls(NGPluginPage page)
        {
        }

        /// <summary>
        /// Accepts any state whatever the value of displayWarnings, so an editor that does not
        /// override this never blocks a save.
        /// </summary>
        public virtual bool Validate(bool displayWarnings)
        {
            return true;
        }

        /// <summary>
        /// Does nothing by default, so editors that cannot add paragraphs can leave it alone.
        /// </summary>
        public virtual void AddParagraph(string paragrahStreamUID, string paragraphType)
        {
        }

        #endregion Methoden----------------
    }
}
