/*
 * Five-star rating control: its template supplies up to five Star parts and a Reset part, and the
 * integer Value decides which stars show as selected. OnApplyTemplate hooks mouse handlers onto
 * each star it finds. Clicking a star sets Value to that star's position, and Reset sets Value to
 * 0. Every change of Value, and every mouse enter or leave on a star, goes through UpdateStars,
 * which recomputes the hover and selected flags of all stars.
 */
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphGuestbookNS
{
	public class Stars : Control
	{
		#region Properties
		/// <summary>
		/// Default 0 means no star is selected. The callback repaints on each change, including
		/// changes made before the template is applied.
		/// </summary>
		public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(int), typeof(Stars), new UIPropertyMetadata(0,new PropertyChangedCallback((s, e) => { ((Stars)s).UpdateStars(); })));

		public int Value
		{
			get { return (int)GetValue(ValueProperty); }
			set { SetValue(ValueProperty,value); }
		}
		#endregion
		#region Constructor
		/// <summary>
		/// Makes the control look up its default style keyed by the Stars type, which is where the
		/// PART_ template children come from.
		/// </summary>
		static Stars()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
				typeof(Stars),
				new FrameworkPropertyMetadata(typeof(Stars)));
		}

		private Star[] stars;
		private Reset reset;


		public Stars()
		{
			// Allocated here so that UpdateStars can run before OnApplyTemplate. Entries stay null
			// until the template fills them.
			stars = new Star[5];
		}
		#endregion
		#region Overrides
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// A part that is missing or is not a Star gives null, and null entries are skipped
			// below and in UpdateStars.
			stars[0] = this.GetTemplateChild("PART_Star1") as Star;
			stars[1] = this.GetTemplateChild("PART_Star2") as Star;
			stars[2] = this.GetTemplateChild("PART_Star3") as Star;
			stars[3] = this.GetTemplateChild("PART_Star4") as Star;
			stars[4] = this.GetTemplateChild("PART_Star5") as Star;

			foreach (Star star in stars)
			{
				if (star != null)
				{
					star.MouseEnter += HandleStar;
					star.MouseLeave += HandleStar;

					star.MouseDown += HandleStarClick;
				}
			}

			reset = this.GetTemplateChild("PART_Reset") as Reset;
			if (reset != null)
			{
				reset.Click += reset_Click;
			}

			UpdateStars();
		}
		#endregion

		private void reset_Click(object sender, RoutedEventArgs e)
		{
			Value = 0;
		}

		#region Event Handlers
		private void HandleStarClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			for (int i = 0; i < stars.Length; i++)
			{
				if (stars[i] == sender)
				{
					// Position is 1-based, so the third star (index 2) sets Value to 3.
					// UpdateStars is called directly because the change callback does not fire
					// when the same star is clicked again.
					Value = i + 1;
					UpdateStars();
					return;
				}
			}
		}

		private void HandleStar(object sender, System.Windows.Input.MouseEventArgs e)
		{
			UpdateStars();
		}
		#endregion
		#region Private Methods

		private void UpdateStars()
		{
			// Ends as the highest index under the mouse, or -1 if no star is under the mouse.
			int hover = -1;

			for (int i = 0; i < stars.Length; i++)
			{
				if (stars[i] != null && stars[i].IsMouseOver && i > hover)
				{
					hover = i;
				}
			}
			for (int i = 0; i < stars.Length; i++)
			{
				if (stars[i] != null)
				{
					stars[i].IsHover = (i <= hover);
					// With Value 3, indexes 0 to 2 are selected; with Value 0 the bound is -1, so
					// none are.
					stars[i].IsSelected = (i <= Value - 1);
				}
			}
		}
		#endregion
	}
}
