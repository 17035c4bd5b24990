/*
 * Wraps the product controls defined in its XAML and re-raises their events as this control's own
 * bubbling routed events. Containers higher in the element tree can then react to a request to go
 * to a product page, or choose the identifier for a product page being created. The Session
 * dependency property makes the session available to XAML bindings.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo.UI.Project;
using ZalvaRo;


namespace TalnoLin
{
/// <summary>
/// Interaction logic for ToolBoxProducts.xaml
/// </summary>
public partial class ToolBoxProducts : UserControl
{
    /// <summary>
    /// Bubble routing lets any ancestor element handle this event, either through AddHandler or a
    /// XAML attribute.
    /// </summary>
    public static readonly RoutedEvent GotoProductPageRoutedEvent = EventManager.RegisterRoutedEvent(
        "GotoProductPage", RoutingStrategy.Bubble, typeof(GotoProductPageRoutedEventHandler), typeof(ToolBoxProducts));

    public static readonly RoutedEvent ProductPageCreatingEvent = EventManager.RegisterRoutedEvent(
        "ProductPageCreating", RoutingStrategy.Bubble, typeof(ProductPageCreatingEventHandler), typeof(ToolBoxProducts));


    public static readonly DependencyProperty SessionProperty =
        DependencyProperty.Register("Session", typeof(NGSession), typeof(ToolBoxProducts),
        new UIPropertyMetadata(null));



    public delegate void GotoProductPageRoutedEventHandler(object sender, ZalvaRo.UI.NGUIDEventArgs e);
    public event GotoProductPageRoutedEventHandler GotoProductPage
    {
        add { AddHandler(GotoProductPageRoutedEvent, value); }
        remove { RemoveHandler(GotoProductPageRoutedEvent, value); }
    }


    public delegate void ProductPageCreatingEventHandler(object sender, ZalvaRo.UI.NGUIDEventArgs e);
    public event ProductPageCreatingEventHandler ProductPageCreating
    {
        add { AddHandler(ProductPageCreatingEvent, value); }
        remove { RemoveHandler(ProductPageCreatingEvent, value); }
    }


    [System.ComponentModel.Category("Common Properties")]
    public NGSession Session
    {
        get { return (NGSession)GetValue(SessionProperty); }
        set { SetValue(SessionProperty, value); }
    }


    public ToolBoxProducts()
    {
        InitializeComponent();
        // Sets the folder tree's starting node to a fixed identifier, right after
        // InitializeComponent has created the named tree control.
        treeViewFolder.RootUID = "w0000000000000000000000000000024";
    }



    private void listViewProducts_GotoProductPage(object sender, ZalvaRo.UI.NGUIDEventArgs e)
    {
        // Wraps the list's identifier in new event args tied to this control's routed event, so
        // handlers above see this control as the source.
        RaiseEvent(new ZalvaRo.UI.NGUIDEventArgs(GotoProductPageRoutedEvent, e.ObjectUID));
    }

    private void ListViewProducts_ProductPageCreating(object sender, ZalvaRo.UI.NGUIDEventArgs e)
    {
        // Raised with a default identifier that any handler up the tree may overwrite in
        // ObjectUID.
        ZalvaRo.UI.NGUIDEventArgs e2 = new ZalvaRo.UI.NGUIDEventArgs(ProductPageCreatingEvent, "w0000000000000000000000000000013");

        RaiseEvent(e2);
        // RaiseEvent runs the handlers before it returns, so the value chosen by the handlers is
        // written back into the list's args for the list to use.
        e.ObjectUID = e2.ObjectUID;
    }
}

}
