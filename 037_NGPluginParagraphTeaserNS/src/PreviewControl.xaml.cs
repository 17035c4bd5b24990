/*
 * The control shows the preview template of the teaser style named in PreviewData. Session and
 * PreviewData are dependency properties whose change callbacks both call UpdatePreview. The
 * preview therefore refreshes when either is set, in whichever order they arrive.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;

namespace NGPluginParagraphTeaserNS {
    /// <summary>
    /// Interaction logic for PreviewControl.xaml
    /// </summary>
    public partial class PreviewControl : UserControl {

	public static readonly DependencyProperty SessionProperty = DependencyProperty.Register(
	  "Session", typeof(NGSession), typeof(PreviewControl),
	  new UIPropertyMetadata(null, (DependencyObject s, DependencyPropertyChangedEventArgs e) => {
	      PreviewControl control = (PreviewControl)s;
	      control.UpdatePreview();
	  }));

	public static readonly DependencyProperty PreviewDataProperty = DependencyProperty.Register(
	  "PreviewData", typeof(string), typeof(PreviewControl),
	  new UIPropertyMetadata(null, (DependencyObject s, DependencyPropertyChangedEventArgs e) => {
	      PreviewControl control = (PreviewControl)s;
	      control.UpdatePreview();
	  }));

	public PreviewControl() {
	    InitializeComponent();
	}

	public NGSession Session {
	    set { SetValue(SessionProperty, value); }
	    get { return (NGSession)GetValue(SessionProperty); }
	}

	public string PreviewData {
	    set { SetValue(PreviewDataProperty, value); }
	    get { return (string)GetValue(PreviewDataProperty); }
	}

	/// <summary>
	/// Nothing happens until both values are set. An empty string falls back to
	/// NGPluginTeaserCaption, the same default a new paragraph uses. An unknown style name leaves
	/// the previous template in place.
	/// </summary>
	private void UpdatePreview() {
	    if ((Session != null) && (PreviewData != null)) {
		string teaserStyle = PreviewData == "" ? "NGPluginTeaserCaption" : PreviewData;
		if (Session.TeaserController.LoadedPlugins.ContainsKey(teaserStyle)) {
		    preview.ContentTemplate = Session.TeaserController.LoadedPlugins[teaserStyle].PreviewTemplate;
		}
	    }
	}
    }
}
