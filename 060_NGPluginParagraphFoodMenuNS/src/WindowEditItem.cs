/*
 * Opens the item editor as a modal dialog. Each Show overload returns true only when the user
 * confirmed, and by then the edited values are written into the passed item.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo.UI;

namespace NGPluginParagraphFoodMenuNS
{
  public partial class WindowEditItem : Window
  {
    private Item item;

    public static readonly DependencyProperty SessionProperty = DependencyProperty.Register( "Session", typeof( ZalvaRo.NGSession ), typeof( WindowEditItem ), new UIPropertyMetadata( null ) );
    [System.ComponentModel.Category( "Common Properties" )]
    public ZalvaRo.NGSession Session { get { return (ZalvaRo.NGSession)GetValue( SessionProperty ); } set { SetValue( SessionProperty, value ); } }

    public WindowEditItem( Item item, ZalvaRo.NGSession session )
    {
      this.Session = session;
      // Session and item are stored before InitializeComponent, so both are set before the
      // controls are created and loaded.
      this.item = item;
      InitializeComponent();
    }
    
    public static bool Show( Item item, ZalvaRo.NGSession session )
    {
      WindowEditItem window = new WindowEditItem( item, session );
      window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
      // ShowDialog returns a nullable bool, and comparing it with true turns both null and false
      // into false.
      return window.ShowDialog() == true;
    }

    public static bool Show( Item item, ZalvaRo.NGSession session, Window owner )
    {
      WindowEditItem window = new WindowEditItem( item, session );
      window.Owner = owner;
      window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
      return window.ShowDialog() == true;
    }

    public static bool Show( Item item, ZalvaRo.NGSession session, Control owner )
    {
      // Uses the window that NGUI.GetParentWindow returns for the control as the owner, so the
      // dialog is centered on it.
      return Show( item, session, NGUI.GetParentWindow( owner ) );
    }
  }
}
