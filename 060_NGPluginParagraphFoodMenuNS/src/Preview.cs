/*
 * Draws a placeholder of one to five gray rows, each a wide caption bar and a narrow price bar
 * above a full-width summary bar, with the row count taken from the PreviewData string. Setting
 * PreviewData calls Update, which rebuilds the rows only when the clamped count changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace NGPluginParagraphFoodMenuNS
{
  public class Preview : StackPanel
  {
    public static readonly DependencyProperty PreviewDataProperty = DependencyProperty.Register( "PreviewData", typeof( string ), typeof( Preview ),
      new UIPropertyMetadata( "", ( s, e ) => ((Preview)s).Update( (string)e.NewValue, (string)e.OldValue ) ) );

    public string PreviewData { get { return (string)GetValue( PreviewDataProperty ); } set { SetValue( PreviewDataProperty, value ); } }

    private void Update( string newData, string oldData )
    {
      int oldCount = PreviewDataToRowCount( oldData );
      int newCount = PreviewDataToRowCount( newData );
      // Comparing counts rather than strings avoids needless rebuilds: changing "7" to "9" keeps
      // five rows, while changing "2" to "3" rebuilds three.
      if( oldCount != newCount )
      {
        Children.Clear();
        for( int i = 0; i < newCount; i++ )
        {
          Children.Add( PreviewRow() );
        }
      }
    }

    private Grid PreviewRow()
    {
      Grid grid = new Grid() 
      {
        ColumnDefinitions = { new ColumnDefinition() { Width = new GridLength(4, GridUnitType.Star )}, new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star )} }, 
        RowDefinitions =  { new RowDefinition() { Height = new GridLength( 1, GridUnitType.Auto )}, new RowDefinition() { Height = new GridLength( 1, GridUnitType.Auto )}  } 
      };
      Rectangle rectCaption = new Rectangle() { Fill=(Brush)FindResource( "genericGrayLight" ), Height=12, Margin = new Thickness( 3 ) };
      Rectangle rectPrice = new Rectangle() { Fill = (Brush)FindResource( "genericGrayLight" ), Height = 12, Margin = new Thickness( 3 ) };
      Grid.SetColumn( rectPrice, 1 );
      Rectangle rectSummary = new Rectangle() { Fill = (Brush)FindResource( "genericGrayLight" ), Height = 12, Margin = new Thickness( 3 ) };
      Grid.SetRow( rectSummary, 1 );
      Grid.SetColumnSpan( rectSummary, 2 );
      grid.Children.Add( rectCaption );
      grid.Children.Add( rectPrice );
      grid.Children.Add( rectSummary );
      return grid;
    }

    private int PreviewDataToRowCount( string previewData )
    {
      int i;
      // Numbers are clamped to 1..5, and any non-numeric text, including the empty default, counts
      // as one row: "0" gives 1 and "12" gives 5.
      if( Int32.TryParse( previewData, out i ) )
      {
        if( i > 5 )
        {
          i = 5;
        }
        if( i < 1 )
        {
          i = 1;
        }
        return i;
      }
      else
      {
        return 1;
      }
    }

    public Preview()
    {
      // Old data "10" clamps to 5 and new "1" to 1, so the counts differ and the constructor
      // builds the single row that matches the empty default PreviewData.
      Update( "1", "10" );
    }
  }
}
