/*
 * Modal dialog that edits a Settings object in place through four sliders. Window_Loaded copies
 * the values into the sliders, and only an OK click that passes Accept copies the slider positions
 * back, so closing any other way leaves the object unchanged. The static Show overloads create the
 * dialog, center it on the screen or on an owner, and return true only when DialogResult was set
 * to true.
 */
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphSFXBandNS
{
	/// <summary>
	/// Interaktionslogik für WindowSettings.xaml
	/// </summary>
	public partial class WindowSettings : Window
	{
		/// <summary>
		/// These field defaults match the paragraph constructor's defaults, so a fresh Settings and
		/// a fresh paragraph agree.
		/// </summary>
		public class Settings
		{
			public int Size = 20;
			public int Effect = -20;
			public int Gutter = 10;
			public int Inertia = 0;
		}

		/// <summary>
		/// Shared by reference with the caller, which sees the edits without reading a return
		/// value.
		/// </summary>
		Settings settings;

		public WindowSettings(Settings settings)
		{
			this.settings = settings;

			InitializeComponent();
		}

		#region Method Accept
		private bool Accept()
		{
			if (Validate())
			{
				ReadFromControls();
				return true;
			}

			return false;
			
		} 
		#endregion

		#region Method WriteToControls

		private void WriteToControls()
		{
			sliderSize.Value = settings.Size;
			sliderEffect.Value = settings.Effect;
			sliderGutter.Value = settings.Gutter;
			sliderInertia.Value = settings.Inertia;
		}

		#endregion

		#region Method ReadFromControls
		private void ReadFromControls()
		{
			// The casts truncate fractional slider values: 12.7 becomes 12 and -3.6 becomes -3.
			settings.Size = (int)sliderSize.Value;
			settings.Effect = (int)sliderEffect.Value;
			settings.Gutter = (int)sliderGutter.Value;
			settings.Inertia = (int)sliderInertia.Value;
        }
        #endregion

        #region Method Validate
        private bool Validate()
        {
            return true;
        }
        #endregion

        #region Method Show

        public static bool Show(Settings settings)
        {
            WindowSettings dialog = new WindowSettings(settings)
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };

            return dialog.ShowDialog() == true;
        }

        public static bool Show(Settings settings, Window owner)
        {
            WindowSettings dialog = new WindowSettings(settings)
            {
                Owner = owner,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };

            return dialog.ShowDialog() == true;
        }

        /// <summary>
        /// Resolves the window that contains the control and uses it as owner, centering the dialog
        /// on it.
        /// </summary>
        public static bool Show(Settings settings, Control owner)
        {
            return Show(settings, ZalvaRo.UI.NGUI.GetParentWindow(owner)); 
        }

		#endregion Method Show


		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{

		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			if (Accept())
			{
				DialogResult = true;
			}
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			WriteToControls();
		}
	}
}
