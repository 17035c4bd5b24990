/*
 * A modal dialog wrapping an HTML editor: it takes an HTML string, shows it with the chosen
 * alignment option and typography context, and on OK returns the edited HTML. Every Show overload
 * builds a new window; they differ only in how the window is placed and in their defaults
 * (alignment shown, default typography). The constructor stores the inputs, Window_Loaded pushes
 * them into the editor, and OK copies the editor's HTML back into the field that Show returns.
 */
#nullable enable
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI;

public partial class WindowEditText : Window
{
    public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditText), new UIPropertyMetadata(null));

    public NGSession Session
    {
        get { return (NGSession)GetValue(SessionProperty); }
        set { SetValue(SessionProperty, value); }
    }

    /// <summary>
    /// Holds the input HTML until OK, when ReadFromControls replaces it with the editor's output
    /// for the Show overloads to return.
    /// </summary>
    private string? HTML = null;

    private HTMLEditor.TypographyContexts TypographyContext = HTMLEditor.TypographyContexts.Default;

    private bool ShowAlignment = false;

    public WindowEditText(NGSession session, string html, bool showAlignment, HTMLEditor.TypographyContexts typographyContext)
    {
        this.HTML = html;
        this.Session = session;
        this.ShowAlignment = showAlignment;
        this.TypographyContext = typographyContext;
        InitializeComponent();
    }

    /// <summary>
    /// The instance overloads also create a separate window; the instance they are called on is not
    /// the one shown.
    /// </summary>
    public string? Show(NGSession session, string html)
    {
        return Show(session, html, true);
    }

    public static string? Show(NGSession session, string html, Window owner)
    {
        return Show(session, html, true, owner);
    }

    public static string? Show(NGSession session, string html, Control owner)
    {
        return Show(session, html, NGUI.GetParentWindow(owner));
    }

    public string? Show(NGSession session, string html, bool showAlignment)
    {
        return Show(session, html, showAlignment, HTMLEditor.TypographyContexts.Default);
    }

    public static string? Show(NGSession session, string html, bool showAlignment, Window owner)
    {
        return Show(session, html, showAlignment, HTMLEditor.TypographyContexts.Default, owner);
    }

    public static string? Show(NGSession session, string html, bool showAlignment, Control owner)
    {
        return Show(session, html, showAlignment, NGUI.GetParentWindow(owner));
    }

    /// <summary>
    /// Any result other than DialogResult true, including closing the window, returns null.
    /// </summary>
    public string? Show(NGSession session, string html, bool showAlignment, HTMLEditor.TypographyContexts typographyContext)
    {
        WindowEditText window = new WindowEditText(session, html, showAlignment, typographyContext);
        window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        if (window.ShowDialog() == true)
        {
            return window.HTML;
        }
        return null;
    }

    public static string? Show(NGSession session, string html, bool showAlignment, HTMLEditor.TypographyContexts typographyContext, Window owner)
    {
        WindowEditText window = new WindowEditText(session, html, showAlignment, typographyContext);
        window.Owner = owner;
        window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        if (window.ShowDialog() == true)
        {
            return window.HTML;
        }
        return null;
    }

    public static string? Show(NGSession session, string html, bool showAlignment, HTMLEditor.TypographyContexts typographyContext, Control owner)
    {
        return Show(session, html, showAlignment, typographyContext, NGUI.GetParentWindow(owner));
    }

    /// <summary>
    /// Validate accepts everything, so OK always copies the editor's HTML back.
    /// </summary>
    private bool Accept()
    {
        if (Validate())
        {
            ReadFromControls();
            return true;
        }
        else
        {
            return false;
        }
    }

    private void WriteToControls()
    {
        htmlEditor.ShowAlignment = ShowAlignment;
        htmlEditor.TypographyContext = TypographyContext;
        htmlEditor.HTML = HTML;
        htmlEditor.richTextBoxHTML.Focus();
    }

    private void ReadFromControls()
    {
        HTML = htmlEditor.HTML;
    }

    private bool Validate()
    {
        return true;
    }

    private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        NGUI.ShowHelpForWindow(this, false);
    }

    private void buttonCancel_Click(object sender, RoutedEventArgs e)
    {
        //nothing to do
    }

    private void buttonOK_Click(object sender, RoutedEventArgs e)
    {
        if (Accept())
        {
            DialogResult = true;
        }
    }

    /// <summary>
    /// The editor is filled on Loaded, after InitializeComponent has created it, and its rich text
    /// box then receives focus.
    /// </summary>
    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        WriteToControls();
    }
}
