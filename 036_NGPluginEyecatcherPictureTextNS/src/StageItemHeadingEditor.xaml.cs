/*
 * Edits the heading items selected on a stage. Setting CurrentItem copies that item's text, bold,
 * italic, font, size, color, link with its title and local override into the controls. Each
 * control's change handler then pushes a new value to every StageItemHeading the stage reports as
 * selected. The handlers compare against currentItem, not the whole selection, so a value equal to
 * the current item is not written, and the load itself does not write back. CurrentItem must be
 * set before a handler runs, because each handler reads currentItem.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using ZalvaRo;

using ZalvaRo.UI;

namespace NGPluginEyecatcherPictureTextNS
{
	public partial class StageItemHeadingEditor : UserControl
	{
		/// <summary>
		/// The item whose values the controls show, and against which every handler decides whether
		/// a control holds a real change.
		/// </summary>
		private StageItemHeading currentItem;

		[System.ComponentModel.Category("Common Properties")]
		public StageItemHeading CurrentItem
		{
			get { return this.currentItem; }
			// Setting this reloads all controls at once. Nothing here subscribes to the item, so
			// later changes made to it elsewhere only show when it is set again.
			set 
			{
				this.currentItem = value;
				this.WriteToControls();
			}
		}

		/// <summary>
		/// Registered with a null default; the constructor fills it from its session argument.
		/// </summary>
		public static readonly DependencyProperty SessionProperty =
		DependencyProperty.Register("Session", typeof(NGSession),
		typeof(StageItemHeadingEditor), new UIPropertyMetadata(null));

		[System.ComponentModel.Category("Common Properties")]
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		private void WriteToControls()
		{
			this.textBoxText.Text = this.CurrentItem.Text;
			this.checkBoxBold.IsChecked = this.currentItem.Bold;
			this.checkBoxItalic.IsChecked = this.currentItem.Italic;
			this.comboBoxFontFamily.SelectedFontFamily = this.currentItem.FontFamily;
			this.comboBoxFontSize.SelectedFontSize = this.currentItem.FontSize;
			this.colorSelector.SelectedColor = this.currentItem.Color;
			// The link is rebuilt from the stored string and given the stored title before the
			// selector receives it, so the selector gets both as one value.
			NGLink link = new NGLink(this.currentItem.Link);
			link.Properties.Title = this.currentItem.LinkTitle;
			this.linkSelector.SelectedLink = link;
			this.checkBoxLocalOverride.IsChecked = this.currentItem.LocalOverride;
		}

		private Stage stage;

		public void FocusEx()
		{
			this.textBoxText.Focus();
		}

		public StageItemHeadingEditor(Stage stage, NGSession session)
		{
			this.InitializeComponent();
			this.stage = stage;
			this.Session = session;
		}

		private void textBoxText_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (this.textBoxText.Text != this.CurrentItem.Text)
			{
				foreach (StageItemHeading s in this.stage.SelectedItems<StageItemHeading>())
				{
					s.Text = this.textBoxText.Text;
				}
			}
		}

		private void checkBoxBold_Click(object sender, RoutedEventArgs e)
		{
			// IsChecked is a nullable bool. An indeterminate state (null) never equals Bold, so it
			// passes this test, and the == true below stores it as false.
			if (this.checkBoxBold.IsChecked != this.currentItem.Bold)
			{
				foreach (StageItemHeading s in this.stage.SelectedItems<StageItemHeading>())
				{
					s.Bold = this.checkBoxBold.IsChecked == true;
				}
			}
		}

		private void checkBoxItalic_Click(object sender, RoutedEventArgs e)
		{
			if (this.checkBoxItalic.IsChecked != this.currentItem.Italic)
			{
				foreach (StageItemHeading s in this.stage.SelectedItems<StageItemHeading>())
				{
					s.Italic = this.checkBoxItalic.IsChecked == true;
				}
			}
		}

		private void comboBoxFontFamily_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (this.comboBoxFontFamily.SelectedFontFamily != this.currentItem.FontFamily)
			{
				foreach (StageItemHeading s in this.stage.SelectedItems<StageItemHeading>())
				{
					s.FontFamily = this.comboBoxFontFamily.SelectedFontFamily;
				}
			}
		}

		private void comboBoxFontSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Both the comparison and the assignment use the int cast, matching the item's int
			// font size.
			if ((int)this.comboBoxFontSize.SelectedFontSize != this.currentItem.FontSize)
			{
				foreach (StageItemHeading s in this.stage.SelectedItems<StageItemHeading>())
				{
					s.FontSize = (int)this.comboBoxFontSize.SelectedFontSize;
				}
			}
		}

		private void colorSelector_ColorChanged(Color color)
		{
			if (this.colorSelector.SelectedColor != this.currentItem.Color)
			{
				foreach (StageItemHeading s in this.stage.SelectedItems<StageItemHeading>())
				{
					s.Color = this.colorSelector.SelectedColor;
				}
			}
		}

		private void linkSelector_SelectedLinkChanged(object sender, RoutedEventArgs e)
		{
			// The link string and the title are compared separately, so a change to only the title
			// still reaches the selection.
			string old_link = this.linkSelector.SelectedLink.ToString();
			string old_link_title = this.linkSelector.SelectedLink.Properties.Title;
			if ((old_link != this.currentItem.Link) || (old_link_title != this.currentItem.LinkTitle))
			{
				foreach (StageItemHeading s in this.stage.SelectedItems<StageItemHeading>())
				{
					// Each selected item receives only the field that differs from it. An item
					// whose link already matches keeps its link while its title is updated.
					if (s.Link != old_link)
					{
						s.Link = old_link;
					}
					if (s.LinkTitle != old_link_title)
					{
						s.LinkTitle = old_link_title;
					}
				}
			}
		}

		private void checkBoxLocalOverride_Click(object sender, RoutedEventArgs e)
		{
			if (this.checkBoxLocalOverride.IsChecked != this.currentItem.LocalOverride)
			{
				foreach (StageItemHeading s in this.stage.SelectedItems<StageItemHeading>())
				{
					s.LocalOverride = this.checkBoxLocalOverride.IsChecked == true;
				}
			}
		}
	}
}
