/*
 * Shows a read-only bulleted list from an HTML ul string. Each li becomes a dock panel holding a
 * small ellipse and an HTMLViewer with the li's inner HTML. Session and TypographyContext are
 * copied into each viewer when it is created, so they should be set before HTML. Only a later
 * TypographyContext change is pushed into the existing viewers.
 */
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Windows.Controls;
using ZalvaRo.UI;
using System.Windows.Markup;
using ZalvaRo;
using static ZalvaRo.UI.HTMLEditor;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace NGPluginParagraphTableNS
{
	public class StackPanelList : StackPanel
	{
		private TypographyContexts typographyContext = TypographyContexts.Default;
		public NGSession Session { get; set; }

		public TypographyContexts TypographyContext {
			get { return this.typographyContext; }
			set {
				if (value != typographyContext) {
					typographyContext = value;
					// The new value is pushed into every HTMLViewer already built; Session has no
					// such update.
					foreach (var child in NGUI.GetLogicalChildren<HTMLViewer>(this))
						child.TypographyContext = this.typographyContext;
				}
			}
		}

		public string HTML {
			set {
				this.Children.Clear();
				// HTML can only be set. Each set rebuilds all children, and an empty string leaves
				// the panel empty.
				if (value != "") {
					foreach (var li in XElement.Parse(value).Elements("li")) {
						var html = new StringBuilder();
						foreach (var p in li.Nodes())
							html.Append(p.ToString(SaveOptions.DisableFormatting));

						var viewer = new HTMLViewer() {
							TypographyContext = this.TypographyContext,
							Session = this.Session,
							ContextMenu = null,	// https://stackoverflow.com/a/1340214
							Cursor = null,
							IsHitTestVisible = false,	// IMPORTANT for "Tooltip follows mouse cursor" & context menu issue.
							HTML = html.ToString()
						};
						var ellipse = new Ellipse() { Fill = Brushes.SteelBlue, Width = 8, Height = 8, Margin = new Thickness(6) };
						var dockPanel = new DockPanel();
						dockPanel.Children.Add(ellipse);
						dockPanel.Children.Add(viewer);
						this.Children.Add(dockPanel);
					}
				}
			}
		}

		public StackPanelList ()
		{
			this.Margin = new Thickness(3);
		}

	}
}
