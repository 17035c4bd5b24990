/*
 * Shows an exception in a modal dialog with a header, explanatory text and an icon chosen by the
 * exception's type, plus the exception's own message as details. On load, WriteToControls runs a
 * chain of independent type checks. Each matching check calls SetMessage, which fills the header,
 * window title, text and image from resources, and when several checks match the last one wins. If
 * none match, SetMessage is never called and only the details text is set.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI {
	/// <summary>
	/// Interaction logic for WindowException.xaml
	/// </summary>
	public partial class WindowException : Window {
		#region member declarations

		/// <summary>
		/// The exception is kept from construction until Window_Loaded reads it.
		/// </summary>
		private Exception ex;

		#endregion

		
		#region construction

		public WindowException(Exception ex) {
			this.ex = ex;
			InitializeComponent();
		}

		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e) {
			NGUI.ShowHelpForWindow(this);
		}

		#endregion

		#region external interface

		public static void ShowException(Exception ex) {
			new WindowException(ex) { WindowStartupLocation = WindowStartupLocation.CenterScreen }.ShowDialog();
		}

		public static void ShowException(Exception ex, Window owner) {
			new WindowException(ex) { WindowStartupLocation = WindowStartupLocation.CenterOwner, Owner = owner }.ShowDialog();
		}

		public static void ShowException(Exception ex, Control ownerControl) {
			ShowException(ex, NGUI.GetParentWindow(ownerControl));
		}

		#endregion


		#region functionality

		private void WriteToControls() {
			// These are plain ifs rather than else-ifs, so a later match overwrites what an
			// earlier one set.
			if (ex is System.Net.WebException)
				SetMessage("WebExceptionHeader", "WebExceptionMessage", "/48x48/Web.png");
			if (ex is NGIllegalResponseException) {
				SetMessage("WebExceptionHeader", "WebExceptionMessage", "/48x48/Web.png");
			}
			if (ex is NGFileNotFoundException) {
				// The file name is placed into the message resource through string.Format.
				SetMessage("FileNotFoundExceptionHeader", "FileNotFoundExceptionMessage", "/48x48/Web.png", (ex as NGFileNotFoundException).FileData.Filename);
			}
			if (ex is NGRestModuleNotConfiguredException) {
				SetMessage("ModuleNotConfiguredExceptionHeader", "ModuleNotConfiguredExceptionMessage", "/48x48/Web.png", (ex as NGRestModuleNotConfiguredException).ModuleName);
			}
			if (ex is NGRestDatabaseException) {
				SetMessage("DatabaseExceptionHeader", "DatabaseExceptionMessage", "/48x48/Database.png");
			}
			if (ex is NGRestDatabaseDuplicateKeyException) {
				SetMessage("DatabaseExceptionHeader", "DatabaseExceptionMessage", "/48x48/Database.png");
			}
			if (ex is NGRestIllegalCredentialsException) {
				SetMessage("IllegalCredentialsExceptionHeader", "IllegalCredentialsExceptionMessage", "/48x48/User.png");
			}
			if (ex is NGRestNotLoggedInException) {
				SetMessage("NotLoggedInExceptionHeader", "NotLoggedInExceptionMessage", "/48x48/NotLoggedIn.png");

			}
			if (ex is NGRestLicenseInvalidException) {
				SetMessage("LicenseInvalidExceptionHeader", "LicenseInvalidExceptionMessage", "/48x48/License.png");

			}
			if (ex is NGRestServerVersionException) {
				SetMessage("ServerExceptionHeader", "ServerExceptionMessage", "/48x48/Server.png");

			}
			if (ex is NGRestMissingPostException) {
				SetMessage("MissingPostExceptionHeader", "MissingPostExceptionMessage", "/48x48/Web.png");

			}
			// Only collisions on name produce a message, with the colliding value filled in. When
			// there are several name collisions, the last one's value remains.
			if (ex is NGRestDuplicateValueException) {
				foreach (NGRestDuplicateValueException.Collision c in (ex as NGRestDuplicateValueException).Collisions)
					if (c.PropertyName == "name") {
						SetMessage("DuplicateValueExceptionHeader", "DuplicateValueExceptionMessage", "/48x48/Collision.png", c.PropertyValue);
					}
			}
			// Matched by the runtime type's simple name, and only when the message contains
			// "htaccess". No compile-time reference to an FtpException type is involved.
			if (ex.GetType() != null && ex.GetType().Name == "FtpException" && ex.Message != null && ex.Message.Contains("htaccess")) {
				SetMessage("HtAccessHeader", "HtAccessMessage", "/48x48/Server.png");
			}
			// The raw message always goes to the details box, whichever header was chosen above.
			if (ex != null)
				textBlockDetails.Text = ex.Message;

		}

		/// <summary>
		/// The header text also becomes the window title. The message resource is used exactly as
		/// stored, without formatting.
		/// </summary>
		private void SetMessage(string headerResource, string messageResource, string imageResource) {
			headerException.Text = (string)FindResource(headerResource);
			Title = headerException.Text;
			textBlockException.Text = (string)FindResource(messageResource);
			imageException.Source = NGUI.FindImageInRessources(imageResource);
		}

		/// <summary>
		/// Formats the message resource with the given values, so a {0} placeholder in it becomes,
		/// for example, the module name.
		/// </summary>
		private void SetMessage(string headerResource, string messageResource, string imageResource, params string[] messageReplacements) {
			headerException.Text = (string)FindResource(headerResource);
			Title = headerException.Text;
			textBlockException.Text = string.Format((string)FindResource(messageResource), messageReplacements);
			imageException.Source = NGUI.FindImageInRessources(imageResource);
		}

		#endregion


		#region event listeners

		/// <summary>
		/// The texts are filled in before the system Hand sound plays.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e) {
			WriteToControls();
			System.Media.SystemSounds.Hand.Play();
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e) {
			// Any closing of this dialog just dismisses it; the ShowException overloads ignore the
			// result.
			DialogResult = true;
		}

		#endregion


	}
}
