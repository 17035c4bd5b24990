/*
 * Draws a small placeholder for a row of paragraph buttons. A string of the form
 * justification,count sets the panel's horizontal alignment and fills it with one to five rounded
 * gray rectangles. Every change of PreviewData rebuilds the children through the property's change
 * callback, and the constructor draws the default of one right-aligned button.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;


namespace NGPluginParagraphButtonsNS {
    public class Preview : WrapPanel {

        /// <summary>
        /// The change callback passes the new and old values to Update; the default empty string
        /// splits into one part and so falls back to Right with one rectangle.
        /// </summary>
        public static readonly DependencyProperty PreviewDataProperty = DependencyProperty.Register( "PreviewData",
                typeof(string), typeof(Preview), new UIPropertyMetadata( "", ( s, e ) => ((Preview)s).Update( (string)e.NewValue, (string)e.OldValue ) ) );

        public string PreviewData {
            get {
                return (string)this.GetValue( PreviewDataProperty );
            }
            set {
                this.SetValue( PreviewDataProperty, value );
            }
        }


        private void Update( string newData, string oldData ) {
            if ( newData != oldData ) {
                NGPluginParagraphButtons.Justification j = NGPluginParagraphButtons.Justification.Right;
                int count = 1;
                // Only a value with exactly two comma-separated parts is read; any other form
                // keeps Right and a count of 1.
                var mem = newData.Split( ',' );
                if ( mem.Length == 2 ) {
                    j = ZalvaRo.NG.StringToEnum<NGPluginParagraphButtons.Justification>( mem[0], NGPluginParagraphButtons.Justification.Right );
                    // A failed parse sets count to 0, which the clamp below raises to 1; leading
                    // and trailing spaces are allowed, so " 1" parses as 1.
                    int.TryParse( mem[1], out count );
                }
                // The count is clamped to the range 1 to 5, so "Left,9" draws five rectangles.
                if ( count < 1 ) {
                    count = 1;
                }
                if ( count > 5 ) {
                    count = 5;
                }

                switch ( j ) {
                    case NGPluginParagraphButtons.Justification.Left:
                        this.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        break;
                    case NGPluginParagraphButtons.Justification.Center:
                        this.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                        break;
                    // Justify is previewed centred, the same as Center.
                    case NGPluginParagraphButtons.Justification.Justify:
                        this.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                        break;
                    default:
                        this.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                        break;
                }

                this.Children.Clear();
                for ( int i = 0; i < count; i++ ) {
                    // The brushes are looked up by resource key, and FindResource throws when
                    // genericGrayLight or genericGrayMedium cannot be found from this panel.
                    this.Children.Add( new Rectangle {
                        Fill = (Brush)this.FindResource( "genericGrayLight" ),
                        Stroke = (Brush)this.FindResource( "genericGrayMedium" ),
                        StrokeThickness = 1,
                        RadiusX = 5,
                        RadiusY = 5,
                        Height=20,
                        Width=80,
                        Margin=new Thickness(3)
                    } );
                }
            }
        }


        public Preview() {
            // Update is called directly because the change callback does not fire for the default
            // value; an empty old value makes the inequality check pass.
            this.Update( "Right, 1", "" );
        }
    }
}
