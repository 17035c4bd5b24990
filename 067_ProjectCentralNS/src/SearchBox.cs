/*
 * A search text box that, as the user types, suggests up to ten matching tags from
 * NGProjectController's projects in a popup list. Arrow keys move through the suggestions, Return
 * or a mouse press copies one into the text, and Escape or the PART_Clear border empties it.
 * SetTag fills the text without opening suggestions through the skipSuggest flag read by
 * OnTextChanged.
 */
using System.Windows;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ProjectCentralNS
{
	public class SearchBox : TextBox
	{
		public static readonly DependencyProperty WatermarkTextProperty = DependencyProperty.Register("WatermarkText", typeof(string), typeof(SearchBox), new PropertyMetadata(""));

		public string WatermarkText
		{
			get { return (string)GetValue(WatermarkTextProperty); }
			set { SetValue(WatermarkTextProperty, value); }
		}

		public static readonly DependencyProperty ClearTooltipProperty = DependencyProperty.Register("ClearTooltip", typeof(string), typeof(SearchBox), new PropertyMetadata(""));

		public string ClearTooltip
		{
			get { return (string)GetValue(ClearTooltipProperty); }
			set { SetValue(ClearTooltipProperty, value); }
		}

		private Border clear;
		private Popup popup;
		private ListBox listBox;

		static SearchBox()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(SearchBox), new FrameworkPropertyMetadata(typeof(SearchBox)));
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			clear = GetTemplateChild("PART_Clear") as Border;
			popup = GetTemplateChild("PART_Popup") as Popup;
			listBox = GetTemplateChild("PART_ListBox") as ListBox;

			if (clear != null)
			{
				clear.MouseLeftButtonDown += ButtonClear_Click;
			}

			if (listBox != null)
			{
				// Registered with handledEventsToo set to true so the press is seen even after the
				// list box has handled it.
				listBox.AddHandler(MouseDownEvent, new MouseButtonEventHandler(ListBox_MouseButtonDown), true);
			}
		}

		private void ListBox_MouseButtonDown(object sender, MouseButtonEventArgs e)
		{
			Text = (string)listBox.SelectedItem;
			popup.IsOpen = false;
		}

		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			base.OnPreviewKeyDown(e);

			switch (e.Key)
			{
				case Key.Escape:
					Text = "";
					break;

				case Key.Down:
					// Down stops at the last item; from no selection (-1) it moves to the first.
					if (popup.IsOpen && listBox.SelectedIndex < listBox.Items.Count - 1)
					{
						listBox.SelectedIndex++;
					}
					break;

				case Key.Up:
					if (popup.IsOpen)
					{
						// Up from no selection jumps to the last item, and stops at the first.
						if (listBox.SelectedIndex == -1)
						{
							listBox.SelectedIndex = listBox.Items.Count - 1;
						}
						else if (listBox.SelectedIndex > 0)
						{
							listBox.SelectedIndex--;
						}
					}
					break;

				case Key.Return:
					if (popup.IsOpen)
					{
						if (listBox.SelectedItem != null)
						{
							Text = (string)listBox.SelectedItem;
						}
						SelectAll();
						popup.IsOpen = false;
					}
					break;
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
		}

		private bool skipSuggest = false;

		protected override void OnTextChanged(TextChangedEventArgs e)
		{
			base.OnTextChanged(e);

			// One-shot flag set by SetTag: the change it causes closes the popup and clears the
			// flag instead of suggesting.
			if (skipSuggest)
			{
				popup.IsOpen = false;
				skipSuggest = false;
				return;
			}

			System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();

			if (Text != "")
			{
				foreach (ZalvaRo.UI.Project.NGProject p in ZalvaRo.UI.Project.NGProjectController.Instance.Projects)
				{
					foreach (string tag in p.Tags.Split(','))
					{
						// Tags match when they start with the text ignoring case, and a tag
						// differing only in case from one already listed is skipped: typing "we"
						// over "Web,web,West" lists "Web" and "West".
						if (tag != "" &&
							tag.StartsWith(Text, System.StringComparison.CurrentCultureIgnoreCase) &&
							!list.Contains(tag, System.StringComparer.CurrentCultureIgnoreCase))
						{
							list.Add(tag);

							// The inner break ends this project's tags and the outer check ends
							// the project loop, so collection stops at ten.
							if (list.Count >= 10)
							{
								break;
							}
						}
					}

					if (list.Count >= 10)
					{
						break;
					}
				}

				// Sorting comes after the cap, so the ten kept are the first found, not the first
				// alphabetically.
				list.Sort(System.StringComparer.CurrentCultureIgnoreCase);
			}

			if (list.Count > 0)
			{
				listBox.ItemsSource = list;
				listBox.SelectedIndex = -1;
				popup.IsOpen = true;
			}
			else
			{
				popup.IsOpen = false;
			}
		}

		private void ButtonClear_Click(object sender, RoutedEventArgs e)
		{
			Text = "";
		}

		internal void SetTag(string text)
		{
			skipSuggest = true;
			Text = text;
			SelectAll();
			this.Focus();
		}
	}
}
