/*
 * A compass-style picker that shows a set of polygons in mainGrid, each tagged with a direction
 * name, and highlights the one matching the Direction dependency property. Clicking a polygon
 * parses its Tag into a direction, stores it in Direction and raises the bubbling DirectionChanged
 * routed event. Any change of Direction repaints the polygons through the property-changed
 * callback. DirectionToAngle converts a direction into degrees for callers that draw or rotate
 * things.
 */
using static ZalvaRo.NGShadow;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ZalvaRo.UI
{
	public partial class DirectionSelector : UserControl
	{
		public static readonly RoutedEvent DirectionChangedEvent = EventManager.RegisterRoutedEvent("DirectionChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<Directions>), typeof(DirectionSelector));
		public event RoutedPropertyChangedEventHandler<Directions> DirectionChanged { add { AddHandler(DirectionChangedEvent, value); } remove { RemoveHandler(DirectionChangedEvent, value); } }

		public static readonly DependencyProperty DirectionProperty = DependencyProperty.Register("Direction", typeof(Directions), typeof(DirectionSelector), new UIPropertyMetadata(Directions.N, UpdateDirection));

		public DirectionSelector()
		{
			InitializeComponent();
			// The property callback fires only on a change, so the default value N never triggers
			// it; this call paints the initial highlight.
			UpdateDirection(Directions.N, Directions.N);
		}

		[Category("Common Properties")]
		public Directions Direction
		{
			get { return (Directions)GetValue(DirectionProperty); }
			set { SetValue(DirectionProperty, value); }
		}

		private static void UpdateDirection(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((DirectionSelector)d).UpdateDirection((Directions)e.NewValue, (Directions)e.OldValue);
		}

		private void UpdateDirection(Directions newValue, Directions oldValue)
		{
			// The cast in the foreach means every child of mainGrid must be a Polygon, or an
			// InvalidCastException is thrown.
			foreach (Polygon p in mainGrid.Children)
			{
				// Compares each Tag with the current Direction property rather than the
				// parameters, so exactly the matching polygon turns dark gray.
				p.Fill = p.Tag.ToString() == NG.EnumToString(Direction) ? Brushes.DimGray : Brushes.LightGray;
			}
		}

		private void Polygon_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			Polygon p = sender as Polygon;
			if (p != null)
			{
				// An unparsable Tag falls back to N.
				Directions newDirection = NG.StringToEnum(p.Tag.ToString(), Directions.N);
				if (newDirection != Direction)
				{
					Directions oldDirection = Direction;
					Direction = newDirection;
					// The event is raised only for user clicks; setting Direction from code
					// repaints but raises no DirectionChanged.
					RaiseEvent(new RoutedPropertyChangedEventArgs<Directions>(oldDirection, newDirection, DirectionChangedEvent));
				}
			}
		}

		/// <summary>
		/// Degrees counter-clockwise from east, so E is 0 and N is 90; any value outside the eight
		/// cases yields 315, the same as SE.
		/// </summary>
		public static double DirectionToAngle(Directions direction)
		{
			switch (direction)
			{
				case Directions.N: return 90;
				case Directions.NE: return 45;
				case Directions.E: return 0;
				case Directions.SE: return 315;
				case Directions.S: return 270;
				case Directions.SW: return 225;
				case Directions.W: return 180;
				case Directions.NW: return 135;
				default: return 315;
			}
		}
	}
}
