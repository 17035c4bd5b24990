/*
 * Modal dialog for editing a rating item's star count, alignment and color. A Show overload builds
 * the window around the item, and Window_Loaded copies the item into the radio buttons and the
 * color selector. OK runs Accept, which validates and then writes the controls back into the same
 * item object before setting DialogResult. Show then returns that edited item, or null when the
 * dialog is closed any other way; in that case the item is left untouched.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace NGPluginParagraphOneOfThreeNS
{
	public partial class WindowEditRating : System.Windows.Window
	{

		private OneOfThreeItemRating item;


		public NGSession Session
		{
			get;
			set;
		}

		public WindowEditRating( OneOfThreeItemRating item, NGSession session )
		{
			this.item = item;
			this.Session = session;

			InitializeComponent();
		}

		/// <summary>
		/// Centered on screen with no owner; the Window overload centers on its owner instead.
		/// </summary>
		public static OneOfThreeItemRating Show(NGSession session, OneOfThreeItemRating item)
		{
			WindowEditRating window = new WindowEditRating(item, session);
			window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

			if (window.ShowDialog() == true)
			{
				return window.item;
			}
			else
			{
				return null;
			}
		}

		public static OneOfThreeItemRating Show(NGSession session, OneOfThreeItemRating item, Window owner)
		{
			WindowEditRating window = new WindowEditRating(item, session);
			window.Owner = owner;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

			if (window.ShowDialog() == true)
			{
				return window.item;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Looks up the window that contains the control and uses it as the owner.
		/// </summary>
		public static OneOfThreeItemRating Show(NGSession session, OneOfThreeItemRating item, Control owner)
		{
			return Show(session, item, NGUI.GetParentWindow(owner));
		}

		private bool Accept()
		{
			if (this.Validate())
			{
				this.ReadFromControls();
				return true;
			}
			else
			{
				return false;
			}
		}

		private void WriteToControls()
		{
			// A number outside 1 to 5, or an alignment other than left, center or right, leaves
			// the radio buttons in their XAML state.
			switch ( this.item.Number )
			{
				case 1:
					this.radioButton1.IsChecked = true;
					break;
				case 2:
					this.radioButton2.IsChecked = true;
					break;
				case 3:
					this.radioButton3.IsChecked = true;
					break;
				case 4:
					this.radioButton4.IsChecked = true;
					break;
				case 5:
					this.radioButton5.IsChecked = true;
					break;
			}

			switch ( this.item.Alignment )
			{
				case "left":
					this.radioButtonLeft.IsChecked = true;
					break;
				case "center":
					this.radioButtonCenter.IsChecked = true;
					break;
				case "right":
					this.radioButtonRight.IsChecked = true;
					break;
			}

			this.colorSelector.SelectedColor = this.item.Color;
		}

		private void ReadFromControls()
		{
			// If no button of a group is checked, the matching item field keeps its old value.
			if (this.radioButton1.IsChecked.Value)
			{
				this.item.Number = 1;
			}

			if (this.radioButton2.IsChecked.Value)
			{
				this.item.Number = 2;
			}

			if (this.radioButton3.IsChecked.Value)
			{
				this.item.Number = 3;
			}

			if (this.radioButton4.IsChecked.Value)
			{
				this.item.Number = 4;
			}

			if (this.radioButton5.IsChecked.Value)
			{
				this.item.Number = 5;
			}


			if (this.radioButtonLeft.IsChecked.Value)
			{
				this.item.Alignment = "left";
			}

			if (this.radioButtonCenter.IsChecked.Value)
			{
				this.item.Alignment = "center";
			}

			if (this.radioButtonRight.IsChecked.Value)
			{
				this.item.Alignment = "right";
			}

			this.item.Color = this.colorSelector.SelectedColor;
		}

		private bool Validate()
		{
			// Hier brauchen wir keine besondere Prüfung, wir haben ja vorgegebene Alternativen.

			return true;
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			if (this.Accept())
			{
				// Setting DialogResult on a modal window closes it and makes ShowDialog return
				// true.
				this.DialogResult = true;
			}
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			this.WriteToControls();
		}

		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			ZalvaRo.UI.NGUI.ShowHelpForWindow(NGPluginParagraphFactoryOneOfThree.HelpFileHelper, this);
		}
	}
}
