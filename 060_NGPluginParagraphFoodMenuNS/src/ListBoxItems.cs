/*
 * Holds the list control's state: the Items collection that its event handlers edit, and a Session
 * dependency property passed to the edit and settings dialogs.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;

namespace NGPluginParagraphFoodMenuNS
{
  public partial class ListBoxItems : UserControl
  {
    public static readonly DependencyProperty SessionProperty = DependencyProperty.Register( "Session", typeof( NGSession ), typeof( ListBoxItems ), new UIPropertyMetadata( null ) );
    
    public Items Items { get; private set; }
    public NGSession Session { get { return (NGSession)GetValue( SessionProperty ); } set { SetValue( SessionProperty, value ); } }

    public ListBoxItems()
    {
      InitializeComponent();
      Items = new Items();
    }
  }
}
