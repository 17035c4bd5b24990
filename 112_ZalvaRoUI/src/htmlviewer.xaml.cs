/*
 * Renders an HTML string read-only as a FlowDocument. Setting HTML converts the string through an
 * HTMLSerializer into a new Document. Fonts come from a session's typography settings, chosen by
 * TypographyContext. The viewer subscribes through a weak event manager, so saving those settings
 * reapplies the fonts. Hyperlink colour is applied through an implicit Hyperlink style kept in
 * Resources.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace ZalvaRo.UI
{
	public partial class HTMLViewer : System.Windows.Controls.FlowDocumentScrollViewer, System.Windows.IWeakEventListener
	{
		public static readonly DependencyProperty HTMLProperty = DependencyProperty.Register("HTML", typeof(string), typeof(HTMLViewer), new UIPropertyMetadata("", (s, e) => ((HTMLViewer)s).OnHTMLChanged((string)e.OldValue, (string)e.NewValue)));

		/// <summary>
		/// The callback runs only when the value changes, so the SteelBlue default by itself never
		/// installs the hyperlink style.
		/// </summary>
		public static readonly DependencyProperty HyperlinkForegroundProperty = DependencyProperty.Register("HyperlinkForeground", typeof(Brush), typeof(HTMLViewer), new UIPropertyMetadata(Brushes.SteelBlue, (s, e) => ((HTMLViewer)s).UpdateHyperlinkStyle()));

		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(HTMLViewer), new UIPropertyMetadata(null, (s, e) => ((HTMLViewer)s).SessionChanged((NGSession)e.NewValue, (NGSession)e.OldValue)));

		public static readonly DependencyProperty TypographyContextProperty = DependencyProperty.Register("TypographyContext", typeof(HTMLEditor.TypographyContexts), typeof(HTMLViewer), new UIPropertyMetadata(HTMLEditor.TypographyContexts.Default, (s, e) => ((HTMLViewer)s).LoadTypographySettings()));

		/// <summary>
		/// A single serializer per viewer, reused for every HTML change.
		/// </summary>
		private HTMLSerializer htmlSerializer = new HTMLSerializer();

		[Category("Common Properties")]
		public string HTML
		{
			get { return (string)GetValue(HTMLProperty); }
			set { SetValue(HTMLProperty, value); }
		}

		[Category("Common Properties")]
		public Brush HyperlinkForeground
		{
			get { return (Brush)GetValue(HyperlinkForegroundProperty); }
			set { SetValue(HyperlinkForegroundProperty, value); }
		}

		[Category("Common Properties")]
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		[Category("Common Properties")]
		public HTMLEditor.TypographyContexts TypographyContext
		{
			get { return (HTMLEditor.TypographyContexts)GetValue(TypographyContextProperty); }
			set { SetValue(TypographyContextProperty, value); }
		}

		public HTMLViewer()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Moves the weak listener from the old session's typography controller to the new one. The
		/// queued load applies the fonts once that controller has its settings.
		/// </summary>
		private void SessionChanged(NGSession newSession, NGSession oldSession)
		{
			if (oldSession != null)
			{
				SettingsSavedEventManager<NGPluginTypographySettings>.RemoveListener(oldSession.SettingsTypographyController, this);
			}
			if (newSession != null)
			{
				SettingsSavedEventManager<NGPluginTypographySettings>.AddListener(newSession.SettingsTypographyController, this);
                newSession.SettingsTypographyController.QueueLoad((NGPluginTypographySettings r) => LoadTypographySettings(), null);
			}
		}

		private void LoadTypographySettings()
		{
			if (Session != null)
			{
				string selection = "";
				// TypographyContext picks which font string to use. None returns early and leaves
				// the current fonts untouched; any other unlisted value leaves an empty string for
				// NGFont.
				switch (TypographyContext)
				{
					case HTMLEditor.TypographyContexts.Default:
						selection = Session.SettingsTypographyController.Settings.DefaultFont;
						break;
					case HTMLEditor.TypographyContexts.TableCell:
						selection = Session.SettingsTypographyController.Settings.CellFont;
						break;
					case HTMLEditor.TypographyContexts.TableHeader:
						selection = Session.SettingsTypographyController.Settings.CellHeaderFont;
						break;
					case HTMLEditor.TypographyContexts.None:
						return;
				}
				NGFont font = new NGFont(selection);
				FontFamily = new System.Windows.Media.FontFamily(font.FontFamily);
				FontSize = font.FontSize;
				FontWeight = font.Bold ? FontWeights.Bold : FontWeights.Normal;
				FontStyle = font.Italic ? FontStyles.Italic : FontStyles.Normal;
				Foreground = new SolidColorBrush(font.Color);

				// The document keeps its own font values, so the viewer's family and size are
				// copied into any document already shown.
				if (Document != null)
				{
					Document.FontFamily = FontFamily;
				}

				if (Document != null)
				{
					Document.FontSize = FontSize;
				}
			}
		}

		private void UpdateHyperlinkStyle()
		{
			// ResourceDictionary.Add throws when the key exists, so the previous Hyperlink style
			// is removed before the new one is added.
			Resources.Remove(typeof(Hyperlink));
			Style styleHyperlink = new Style(typeof(Hyperlink));
			styleHyperlink.Setters.Add(new Setter(Hyperlink.ForegroundProperty, HyperlinkForeground));
			Resources.Add(typeof(Hyperlink), styleHyperlink);
		}

		#region IWeakEventListener Members

		/// <summary>
		/// Returns true only for the settings-saved manager; false tells any other weak event
		/// manager the event was not handled here.
		/// </summary>
		public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
		{
			if (managerType == typeof(SettingsSavedEventManager<NGPluginTypographySettings>))
			{
				LoadTypographySettings();
				return true;
			}
			return false;
		}

		#endregion

		private void OnHTMLChanged(string oldValue, string newValue)
		{
			if (oldValue != newValue)
			{
				// Each change builds a fresh document. Padding, left alignment and the viewer's
				// current font family and size are then applied, so new content matches the
				// typography settings already loaded.
				Document = htmlSerializer.HtmlToXaml(newValue);
				Document.PagePadding = new Thickness(2);
				Document.FontFamily = FontFamily;
				Document.TextAlignment = TextAlignment.Left;
				Document.FontSize = FontSize;
			}
		}
	}
}
