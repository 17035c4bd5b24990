/*
 * Holds small pieces used by the style picker. Two list boxes and a palette preview take their
 * default look from theme styles keyed by their own types. The palette preview fills its template
 * grid with one swatch per distinct color of a substyle. A one-way multi-value converter turns a
 * value and its range into a point on a small circle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;


namespace ZalvaRo.UI
{
	//////////////////////////////////////////////////////////////////////////////////////////////
	//
	// Normal controls
	//
	//////////////////////////////////////////////////////////////////////////////////////////////

	public class ListBoxPalettes : ListBox
	{
		//_/_/_/_/_/_/_/_/_/_/ Constructor _/_/_/_/_/_/_/_/_/_/

		#region Constructor
		static ListBoxPalettes()
		{
			// Overriding the default style key makes WPF look up a theme style keyed by this type
			// instead of ListBox's own style; the other two controls do the same.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ListBoxPalettes), new FrameworkPropertyMetadata(typeof(ListBoxPalettes)));
		}
		#endregion
	}

	public class ListBoxSubStyles : ListBox
	{
		//_/_/_/_/_/_/_/_/_/_/ Dependency properties _/_/_/_/_/_/_/_/_/_/

		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		public static readonly DependencyProperty SessionProperty =
			DependencyProperty.Register("Session", typeof(NGSession), typeof(ListBoxSubStyles), new UIPropertyMetadata(null));

		//_/_/_/_/_/_/_/_/_/_/ Constructor _/_/_/_/_/_/_/_/_/_/

		#region Constructor
		static ListBoxSubStyles()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ListBoxSubStyles), new FrameworkPropertyMetadata(typeof(ListBoxSubStyles)));
		}
		#endregion
	}

	//////////////////////////////////////////////////////////////////////////////////////////////
	//
	// Palette preview
	//
	//////////////////////////////////////////////////////////////////////////////////////////////

	public class PalettePreview : Control
	{
		static PalettePreview()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(PalettePreview), new FrameworkPropertyMetadata(typeof(PalettePreview)));
		}

		//_/_/_/_/_/_/_/_/_/_/ The SubStyle property _/_/_/_/_/_/_/_/_/_/

		public NGLayoutSubstyle SubStyle
		{
			get { return (NGLayoutSubstyle)GetValue(SubStyleProperty); }
			set { SetValue(SubStyleProperty, value); }
		}
		public static readonly DependencyProperty SubStyleProperty =
			DependencyProperty.Register("SubStyle", typeof(NGLayoutSubstyle), typeof(PalettePreview), new UIPropertyMetadata(null,
				(s, e) =>
				{
					((PalettePreview)s).SubStyleChanged((NGLayoutSubstyle)e.NewValue, (NGLayoutSubstyle)e.OldValue);
				}));

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// Gets the grid from the template, then loads; SubStyle may be set before or after the
			// template is applied, so both paths call LoadPalette.
			this.gridMain = (UniformGrid) this.GetTemplateChild("PART_Grid");
			this.LoadPalette();
		}

		private UniformGrid gridMain = null;

		private void SubStyleChanged(NGLayoutSubstyle newStyle, NGLayoutSubstyle oldStyle)
		{
			this.LoadPalette();
		}

		/// <summary>
		/// Needs both the template grid and a SubStyle, and does nothing until both exist; the grid
		/// is rebuilt as one row with one column per extracted color.
		/// </summary>
		private void LoadPalette()
		{
			if (this.gridMain != null && this.SubStyle != null)
			{
				List<Color> colors = this.ExtractColors(this.SubStyle.DependencyOverrides);

				this.gridMain.Children.Clear();
				this.gridMain.Rows = 1;
				this.gridMain.Columns = colors.Count;

				foreach (Color color in colors)
				{
					this.gridMain.Children.Add(this.CreateBorder(color));
				}
			}
		}

		private Border CreateBorder(Color color)
		{
			return new Border()
			{
				Background = new SolidColorBrush(color)
			};
		}

		private List<Color> ExtractColors(List<NGDependency> dependencies)
		{
			List<Color> returnColors = new List<Color>();

			// Only Color-type dependencies count. Any result equal to Colors.Transparent,
			// including the fallback passed to the converter, is dropped, and so are repeats, with
			// colors kept in first-seen order; two equal colors and one other give two swatches.
			foreach (NGDependency dependency in dependencies)
			{
				if (dependency.DependencyType == NGDependency.DependencyTypes.Color)
				{
					Color color = NGColor.ConvertWebColorToRGB(dependency.Value, Colors.Transparent);
					if (color != Colors.Transparent && !returnColors.Contains(color))
					{
						returnColors.Add(color);
					}
				}
			}
			return returnColors;
		}
	}

	//////////////////////////////////////////////////////////////////////////////////////////////
	//
	// ValueMinMaxToPointConverter
	//
	//////////////////////////////////////////////////////////////////////////////////////////////

	public class ValueMinMaxToPointConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			double val = 0;
			double min = 0;
			double max = 100;

			// Expects at least three values; any value that is not a double keeps its default of
			// 0, 0 or 100.
			if (values[0] is double)
			{
				val = (double)values[0];
			}
			if (values[1] is double)
			{
				min = (double)values[1];
			}
			if (values[2] is double)
			{
				max = (double)values[2];
			}

			// The angle is val divided by the range width times 360. For example, val 25 with min
			// 0 and max 100 gives 90 degrees, which becomes 0 after the shift below and maps to
			// the point (18, 10).
			double angleDeg = val / (max - min) * 360;
			// A full value would give the same point as zero, so it is pulled just under 360 to
			// land beside the start point instead of on it.
			if (angleDeg == 360)
			{
				angleDeg = 359.999;
			}

			angleDeg -= 90;
			double angleRad = angleDeg * (Math.PI / 180);

			// The point lies on a circle of radius 8 centered at (10, 10); after the -90 degree
			// shift, zero maps to the top point (10, 2), and because screen y points down, larger
			// values move clockwise.
			double x = 10 + (8 * Math.Cos(angleRad));
			double y = 10 + (8 * Math.Sin(angleRad));

			return new Point(x, y);
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			// Only one-way bindings are supported; any binding that converts back throws.
			throw new NotSupportedException();
		}
	}
}
