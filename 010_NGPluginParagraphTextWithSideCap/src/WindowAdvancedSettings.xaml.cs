/*
 * Modal dialog that edits a Settings object passed in by its caller. On Loaded the fields are
 * shown in radio buttons and colour and width selectors. OK runs Accept, which validates and then
 * writes the controls back into that same object before setting the dialog result. The static Show
 * overloads therefore return true only after an accepted OK, and the caller reads the changes from
 * its own Settings reference.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTextWithSideCaptionNS
{
	public partial class WindowAdvancedSettings : Window
	{
		/// <summary>
		/// A reference type, so the dialog and the editor control share one instance and its field
		/// changes are visible to both.
		/// </summary>
		public class Settings
		{
			public System.Windows.Media.Color CaptionColor;
			public System.Windows.Media.Color SeparatorColor;
			public int SeparatorWidth;
			public NGPluginParagraphTextWithSideCaption.CaptionWidths CaptionWidth;
			public NGPluginParagraphTextWithSideCaption.Positions CaptionPosition;
			public NGPluginParagraphTextWithSideCaption.Positions CaptionAlignment;
		}

		Settings settings;

		//Dependency Properties
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowAdvancedSettings), new UIPropertyMetadata(null));

		//Constructors
		public WindowAdvancedSettings(ZalvaRo.NGSession session, Settings settings) : base()
		{
			Session = session;
			this.settings = settings;
			InitializeComponent();
		}

		//Properties
		[Category("Common Properties")]
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}
		
		//Open method
		public static bool Show(NGSession session, Settings settings)
		{
			WindowAdvancedSettings w = new WindowAdvancedSettings(session, settings)
			{
				WindowStartupLocation = WindowStartupLocation.CenterScreen
			};
			// ShowDialog returns bool?; a null or false result counts as not accepted.
			return w.ShowDialog() == true;
		}
		
		public static bool Show(NGSession session, Settings settings, Window owner)
		{
			WindowAdvancedSettings w = new WindowAdvancedSettings(session, settings)
			{
				Owner = owner,
				WindowStartupLocation = WindowStartupLocation.CenterOwner
			};
			return w.ShowDialog() == true;
		}
		
		/// <summary>
		/// Resolves the window that contains the control and shows the dialog centred on it; the
		/// editor control uses this overload.
		/// </summary>
		public static bool Show(NGSession session, Settings settings, Control owner)
		{
			return Show(session, settings, NGUI.GetParentWindow(owner));
		}
		
		//Button handling
		private bool Accept()
		{
			// Validate returns true unconditionally, so each OK press copies the controls into
			// settings.
			if (Validate())
			{
				ReadFromControls();
				return true;
			}
			else
				return false;
		}

		//MiscMethods
		void WriteToControls()
		{
			// Exactly one width radio is checked for any defined CaptionWidths value.
			if (settings.CaptionWidth == NGPluginParagraphTextWithSideCaption.CaptionWidths.Small)
				radioButtonCaptionWidthSmall.IsChecked = true;
			if (settings.CaptionWidth == NGPluginParagraphTextWithSideCaption.CaptionWidths.Medium)
				radioButtonCaptionWidthMedium.IsChecked = true;
			if (settings.CaptionWidth == NGPluginParagraphTextWithSideCaption.CaptionWidths.Large)
				radioButtonCaptionWidthLarge.IsChecked = true;
			
			// Anything other than Right checks the Left radio, which mirrors how ReadFromControls
			// maps it back.
			if (settings.CaptionAlignment == NGPluginParagraphTextWithSideCaption.Positions.Right)
				radioButtonCaptionAlignmentRight.IsChecked = true;
			else
				radioButtonCaptionAlignmentLeft.IsChecked = true;
			
			if (settings.CaptionPosition == NGPluginParagraphTextWithSideCaption.Positions.Right)
				radioButtonCaptionPositionRight.IsChecked = true;
			else
				radioButtonCaptionPositionLeft.IsChecked = true;
				
			colorSelectorCaption.SelectedColor = settings.CaptionColor;
			
			colorSelectorSeparator.SelectedColor = settings.SeparatorColor;
			strokeWidthSelectorSeparator.SelectedWidth = settings.SeparatorWidth;
		}

		void ReadFromControls()
		{
			// If none of the width radios is checked, CaptionWidth keeps its previous value.
			if (radioButtonCaptionWidthSmall.IsChecked.Value)
				settings.CaptionWidth = NGPluginParagraphTextWithSideCaption.CaptionWidths.Small;
			if (radioButtonCaptionWidthMedium.IsChecked.Value)
				settings.CaptionWidth = NGPluginParagraphTextWithSideCaption.CaptionWidths.Medium;
			if (radioButtonCaptionWidthLarge.IsChecked.Value)
				settings.CaptionWidth = NGPluginParagraphTextWithSideCaption.CaptionWidths.Large;

			settings.CaptionAlignment = radioButtonCaptionAlignmentRight.IsChecked.Value ? NGPluginParagraphTextWithSideCaption.Positions.Right : NGPluginParagraphTextWithSideCaption.Positions.Left;
			settings.CaptionPosition = radioButtonCaptionPositionRight.IsChecked.Value ? NGPluginParagraphTextWithSideCaption.Positions.Right : NGPluginParagraphTextWithSideCaption.Positions.Left;
			
			settings.CaptionColor = colorSelectorCaption.SelectedColor;
			
			settings.SeparatorColor = colorSelectorSeparator.SelectedColor;
			// Settings is written only from here, so closing without OK leaves the caller's values
			// unchanged.
			settings.SeparatorWidth = strokeWidthSelectorSeparator.SelectedWidth;
		}
		
		bool Validate()
		{
			return true;
		}
		
		//Event handling
		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
			//No need to do something here
		}

		/// <summary>
		/// The dialog result is set only when Accept succeeds, and that is the only way Show
		/// returns true.
		/// </summary>
		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			if (Accept())
				window.DialogResult = true;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// Runs on Loaded, once the named controls from XAML exist, so they start from the
			// caller's values.
			WriteToControls();
		}

		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// Opens the same .chm file that the factory exposes as HelpFile.
			NGUI.ShowHelpForWindow(NGPluginParagraphFactoryTextWithSideCaption.HelpFileHelper, this);
		}
	}
}
