/*
 * Edits the search-box items selected on a stage. Setting CurrentItem loads background, text and
 * border colors, border width, rounded corners, style, font family, size, bold and italic into the
 * controls. Each control's handler copies a changed value to every StageItemSearch the stage
 * reports as selected. A value is pushed only when it differs from currentItem, which keeps the
 * load itself from writing back. The composite editors report through PropertyChanged, so their
 * handlers first filter on the property name. CurrentItem has to be set before any handler fires,
 * since each handler reads currentItem.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using ZalvaRo;

using ZalvaRo.UI;

namespace NGPluginEyecatcherPictureTextNS
{
	public partial class StageItemSearchEditor : UserControl
	{
		/// <summary>
		/// The reference item used both for loading the controls and for deciding whether a control
		/// holds a new value.
		/// </summary>
		private StageItemSearch currentItem;

		[System.ComponentModel.Category("Common Properties")]
		public StageItemSearch CurrentItem
		{
			get { return this.currentItem; }
			set 
			{
				this.currentItem = value;
				this.WriteToControls();
			}
		}


		/// <summary>
		/// Dependency property with a null default, filled from the constructor's session argument.
		/// </summary>
		public static readonly DependencyProperty SessionProperty =
		DependencyProperty.Register("Session", typeof(NGSession),
		typeof(StageItemSearchEditor), new UIPropertyMetadata(null));

		[System.ComponentModel.Category("Common Properties")]
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		private void WriteToControls()
		{
			this.editorBackground.SelectedBackground = this.currentItem.Background;
			this.colorSelector.SelectedColor = this.currentItem.Color;
			this.colorSelectorBorder.SelectedColor = this.currentItem.BorderColor;
			this.editorBorderWidth.SelectedMargin = this.currentItem.BorderWidth;
			this.editorRoundedCorners.SelectedRoundedCorners = this.currentItem.RoundedCorners;
			this.comboBoxStyle.SelectedUID = this.currentItem.styleUID;
			this.comboBoxFontFamily.SelectedFontFamily = this.currentItem.FontFamily;
			this.comboBoxFontSize.SelectedFontSize = this.currentItem.FontSize;
			this.checkBoxBold.IsChecked = this.currentItem.Bold;
			this.checkBoxItalic.IsChecked = this.currentItem.Italic;
		}

		private Stage stage;

		/// <summary>
		/// Keeps the same FocusEx call shape as the heading and text editors, but here it moves
		/// focus nowhere.
		/// </summary>
		public void FocusEx()
		{
		}

		public StageItemSearchEditor(Stage stage, NGSession session)
		{
			this.InitializeComponent();
			this.stage = stage;
			this.Session = session;
		}

		private void editorBackground_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// The background editor raises PropertyChanged for any of its properties, and only
			// SelectedBackground changes are passed on.
			if (e.PropertyName == "SelectedBackground")
			{
				// Equals is used so the comparison follows the background type's own equality,
				// unlike the != operator used for colors.
				if (!this.editorBackground.SelectedBackground.Equals(this.currentItem.Background))
				{
					foreach (StageItemSearch s in this.stage.SelectedItems<StageItemSearch>())
					{
						s.Background = this.editorBackground.SelectedBackground;
					}
				}                
			}
		}

		private void colorSelector_ColorChanged(Color color)
		{
			if (this.colorSelector.SelectedColor != this.currentItem.Color)
			{
				foreach (StageItemSearch s in this.stage.SelectedItems<StageItemSearch>())
				{
					s.Color = this.colorSelector.SelectedColor;
				}
			}
		}

		private void colorSelectorBorder_ColorChanged(Color color)
		{
			if (this.colorSelectorBorder.SelectedColor != this.currentItem.BorderColor)
			{
				foreach (StageItemSearch s in this.stage.SelectedItems<StageItemSearch>())
				{
					s.BorderColor = this.colorSelectorBorder.SelectedColor;
				}
			}
		}

		private void editorBorderWidth_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "SelectedMargin")
			{
				// Border width comes from a margin editor and is compared with Equals, so an
				// unchanged width is not written to the selection.
				if (!this.editorBorderWidth.SelectedMargin.Equals(this.currentItem.BorderWidth))
				{
					foreach (StageItemSearch s in this.stage.SelectedItems<StageItemSearch>())
					{
						s.BorderWidth = this.editorBorderWidth.SelectedMargin;
					}
				}
			}
		}

		private void editorRoundedCorners_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "SelectedRoundedCorners")
			{
				// Same filter-then-compare pattern: a corners value equal to the current item's
				// corners is dropped.
				if (!this.editorRoundedCorners.SelectedRoundedCorners.Equals(this.currentItem.RoundedCorners))
				{
					foreach (StageItemSearch s in this.stage.SelectedItems<StageItemSearch>())
					{
						s.RoundedCorners = this.editorRoundedCorners.SelectedRoundedCorners;
					}
				}
			}
		}

		private void comboBoxStyle_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (this.comboBoxStyle.SelectedUID != this.currentItem.StyleUID)
			{
				foreach (StageItemSearch s in this.stage.SelectedItems<StageItemSearch>())
				{
					s.StyleUID = this.comboBoxStyle.SelectedUID;
				}
			}
		}

		private void comboBoxFontFamily_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (this.comboBoxFontFamily.SelectedFontFamily != this.currentItem.FontFamily)
			{
				foreach (StageItemSearch s in this.stage.SelectedItems<StageItemSearch>())
				{
					s.FontFamily = this.comboBoxFontFamily.SelectedFontFamily;
				}
			}
		}

		private void comboBoxFontSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// The selected size is cast to int for both the comparison and the assignment,
			// matching the item's int font size.
			if ((int)this.comboBoxFontSize.SelectedFontSize != this.currentItem.FontSize)
			{
				foreach (StageItemSearch s in this.stage.SelectedItems<StageItemSearch>())
				{
					s.FontSize = (int)this.comboBoxFontSize.SelectedFontSize;
				}
			}
		}

		private void checkBoxBold_Click(object sender, RoutedEventArgs e)
		{
			// An indeterminate (null) IsChecked never equals a bool, so it passes this test and
			// the == true below stores it as false.
			if (this.checkBoxBold.IsChecked != this.currentItem.Bold)
			{
				foreach (StageItemSearch s in this.stage.SelectedItems<StageItemSearch>())
				{
					s.Bold = this.checkBoxBold.IsChecked == true;
				}
			}
		}

		private void checkBoxItalic_Click(object sender, RoutedEventArgs e)
		{
			if (this.checkBoxItalic.IsChecked != this.currentItem.Italic)
			{
				foreach (StageItemSearch s in this.stage.SelectedItems<StageItemSearch>())
				{
					s.Italic = this.checkBoxItalic.IsChecked == true;
				}
			}
		}
	}
}
